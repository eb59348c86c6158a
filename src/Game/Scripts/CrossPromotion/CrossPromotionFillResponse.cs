/*
 * Response with a request id plus nested campaign (id, version, image URL), strategy (id, version)
 * and project (store URL) records, each serializable so it fills in with the outer object.
 */
namespace DalraVo.Crosspromotion
{
    [System.Serializable]
    public class CrossPromotionFillResponse : CrossPromotionResponse
    {
        public string req_id;
        public Campaign campaign;
        public Strategy strategy;
        public Project project;

        [System.Serializable]
        public class Campaign
        {
            public string id;
            public string version;
            public string image_url;
        }

        [System.Serializable]
        public class Strategy
        {
            public string id;
            public string version;
        }

        [System.Serializable]
        public class Project
        {
            public string store_url;
        }
    }
}
