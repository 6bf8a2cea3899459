/*
 * Builds a pairing configuration for glucose meters by adding the glucose service and its glucose
 * measurement characteristic to the inherited Configuration under two string keys.
 */
namespace Telvimex.BLELib.Profile.Core
{
    using Telvimex.BLELib.Utility.Core;

    /// <summary>
    /// 
    /// ******************************
    ///      GLUCOSE
    /// ******************************
    /// 
    /// </summary>
    public class GlucoseMeterPairConfiguration: Gatt.PairConfiguration
    {
        public GlucoseMeterPairConfiguration()
        {
            Configuration.Add("PairTiggerCharacteristics", 
                BleUuid.Glucose.Characteristic.GlucoseMeasurement);
            
            Configuration.Add("PairTiggerService", 
                BleUuid.Glucose.Service);
        }
    }
    
}
