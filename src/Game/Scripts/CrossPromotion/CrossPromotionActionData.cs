namespace DalraVo.Crosspromotion
{
    [System.Serializable]
    public class CrossPromotionActionData
    {
        public string req_id;
        public CrossPromotionActionStrategy strategy;
        public CrossPromotionActionCampaign campaign;

        public CrossPromotionActionData(string req_id, CrossPromotionActionStrategy strategy, CrossPromotionActionCampaign campaign)
        {
            this.req_id = req_id;
            this.strategy = strategy;
            this.campaign = campaign;
        }
    }
}
