/*
 * Serializable holder for a single position string, set in the constructor.
 */
namespace DalraVo.Crosspromotion
{
    [System.Serializable]
    public class CrossPromotionActionPlacement
    {
        public string position;

        public CrossPromotionActionPlacement(string position)
        {
            this.position = position;
        }
    }
}
