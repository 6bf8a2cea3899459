/*
 * Sends a structured test through WebServer.SendStructuredTest. The constructor replaces any
 * typeName it is given: a ThreeDayProfile gets the ThreeDay entry type, and any other test gets
 * TestinInPairs.
 */
namespace Telvimex.AccuChekConnect.Core.Web.Tasks
{
    using Api;
    using static DomainModel.WebRecord;
    using Telvimex.Logging;

    public class SendStructuredTestTask : SendDataToWebTask<StructuredTest>
    {
        public SendStructuredTestTask(IConnectWebServer webServer, AssociationInfo credentials, IDeviceIdentification device, StructuredTest structuredTest, string typeName = null, string broadcastData = null)
            : base(webServer, credentials, device, structuredTest, typeName, broadcastData)
        {
            TypeName = structuredTest is ThreeDayProfile ? EntryType.ThreeDay.ToString() : EntryType.TestinInPairs.ToString();
            SendCommandCall += WebServer.SendStructuredTest;
        }
    }
}
