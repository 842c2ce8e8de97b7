using UnityEngine;

public class TokenData  {

    /// <summary>
    /// u返回信息
    /// </summary>
    public string statusMsg;
    
    /// <summary>
    /// u响应数据
    /// </summary>
    public Data data = new Data();

    /// <summary>
    /// u状态码
    /// </summary>
    public string statusCode;

    /// <summary>
    /// Serializable so JsonUtility can fill the nested data; the field starts as an empty Data.
    /// </summary>
    [System.Serializable]
   public class Data
    {
        /// <summary>
        /// u用户昵称
        /// </summary>
        public string nickName;
        /// <summary>
        /// u令牌，用于用户鉴权
        /// </summary>
        public string token;
        /// <summary>
        /// u用户头像
        /// </summary>
        public string headImage;
    }
}
