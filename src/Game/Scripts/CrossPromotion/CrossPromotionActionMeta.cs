/*
 * Holds device and app details as public fields of a serializable class, so a serializer writes
 * each one under its field name. The constructor fills every field once. SetValues then changes
 * only the session count, connection type and time on the same object.
 */
namespace DalraVo.Crosspromotion
{
    [System.Serializable]
    public class CrossPromotionActionMeta
    {
        public string udid;
        public string platform;
        public string advertising_id;
        public string bundle_id;
        public int session_count;
        public string sdk_version;
        public string os_version;
        public string device_model;
        public string connection_type;
        public string app_version;
        public int build;
        public string engine_version;
        public long time;

        public CrossPromotionActionMeta(string udid, string platform, string advertising_id, string bundle_id, int session_count, string sdk_version, string os_version, string device_model, string connection_type, string app_version, int build, string engine_version, long time)
        {
            this.udid = udid;
            this.platform = platform;
            this.advertising_id = advertising_id;
            this.bundle_id = bundle_id;
            this.session_count = session_count;
            this.sdk_version = sdk_version;
            this.os_version = os_version;
            this.device_model = device_model;
            this.connection_type = connection_type;
            this.app_version = app_version;
            this.build = build;
            this.engine_version = engine_version;
            this.time = time;
        }

        /// <summary>
        /// The identifiers, device, app, build and engine fields keep their constructor values;
        /// only these three are overwritten.
        /// </summary>
        public void SetValues(int sessionCount, string connectionType, long time)
        {
            session_count = sessionCount;
            connection_type = connectionType;
            this.time = time;
        }
    }
}
