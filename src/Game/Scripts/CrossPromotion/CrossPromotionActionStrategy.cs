/*
 * Serializable id and version pair; the constructor goes through SetData, so both are always set
 * together and can be replaced later on the same object.
 */
namespace DalraVo.Crosspromotion
{
    [System.Serializable]
    public class CrossPromotionActionStrategy
    {
        public string id;
        public string version;

        public CrossPromotionActionStrategy(string id, string version)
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
