namespace DalraVo.Crosspromotion
{
    [System.Serializable]
    public class CrossPromotionActionCampaign
    {
        public string id;
        public string version;

        public CrossPromotionActionCampaign(string id, string version)
        {
            SetData(id, version);
        }

        public void SetData(string id, string version)
        {
            this.id = id;
            this.version = version;
        }
    }
}
