using UnityEngine;

/// <summary>
/// Deserialized by JsonUtility in EffDetailsInterfaces, so it must keep public fields.
/// </summary>
public class Root_EffData
{
    /// <summary>
    /// u返回信息,
    /// </summary>
    public string statusMsg;


    /// <summary>
    /// u状态码
    /// </summary>
    public string statusCode;
    /// <summary>
    /// Starts as an empty Data, so reads of data before a response do not hit null.
    /// </summary>
    public Data data = new Data();

    /// <summary>
    /// Without Serializable, JsonUtility would leave the nested data unfilled.
    /// </summary>
    [System.Serializable]
    public class Data
    {
        /// <summary>
        /// u特效图片资源URL地址
        /// </summary>

        public string effImageUrl;
        /// <summary>
        /// u收藏数量
        /// </summary>
        public int colCount;
        /// <summary>
        /// u点赞数
        /// </summary>
        public int fabCount;
        /// <summary>
        /// u特效名称
        /// </summary>
        public string effectName;
        /// <summary>
        /// u是否点赞
        /// </summary>
        public  bool isFab;
        /// <summary>
        /// u是否已收藏
        /// </summary>
        public bool isColl;

    }

}
