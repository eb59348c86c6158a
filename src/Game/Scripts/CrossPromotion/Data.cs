/*
 * Serializable wrapper around a single string field named data.
 */
namespace DalraVo.Crosspromotion
{
    [System.Serializable]
    public class Data
    {
        public string data;
    }
}
