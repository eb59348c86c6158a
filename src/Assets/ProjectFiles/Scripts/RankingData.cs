/*
 * Defines an editor-creatable asset that holds a list of ranks, where each rank is named and has
 * sub-ranks with badge sprites.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RankingDataStorage", menuName = "RankingSystem/RankingData")]
public class RankingData : ScriptableObject
{
    [System.Serializable]
    public struct Rank
    {
        public string name;
        [System.Serializable]
        public struct SubRank
        {
            [HideInInspector]
            public string subRankName;
            public Sprite rankBadge;
        }
        public SubRank[] subRanks;
    }

    public System.Collections.Generic.List<RankingData.Rank> Ranking = new System.Collections.Generic.List<Rank>();
}
