/*
 * Base response with one status string, which the error and fill responses extend.
 */
namespace DalraVo.Crosspromotion
{
    [System.Serializable]
    public class CrossPromotionResponse
    {
        public string status;
    }
}
