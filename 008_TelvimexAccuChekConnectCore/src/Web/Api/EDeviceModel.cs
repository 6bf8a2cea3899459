/*
 * Describes a device model by its identifier, an EDeviceType and a model name. The constructor
 * assigns all three fields, and the getters return them unchanged. Because the fields are
 * protected internal, code in the same assembly and subclasses can also change them.
 */
namespace Telvimex.AccuChekConnect.Core.Web.Api
{
    public class EDeviceModel
    {
        protected internal string modelUID;
        protected internal EDeviceType deviceType;
        protected internal string modelName;

        public EDeviceModel(string modelUID, EDeviceType deviceType, string modelName)
        {
            this.modelUID = modelUID;
            this.deviceType = deviceType;
            this.modelName = modelName;
        }

        public virtual string GetModelUID()
        {
            return this.modelUID;
        }

        public virtual EDeviceType GetDeviceType()
        {
            return this.deviceType;
        }

        public virtual string GetModelName()
        {
            return this.modelName;
        }
    }
}
