/*
 * Response shape with only the inherited status field.
 */
namespace DalraVo.Crosspromotion
{
    [System.Serializable]
    public class CrossPromotionErrorResponse : CrossPromotionResponse
    {
    }
}
