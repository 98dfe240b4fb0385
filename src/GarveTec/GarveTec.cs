/*
 * Defines plain data classes that Unity's JsonUtility turns to and from JSON for replies, page
 * sync and lab loading. The generic DataBase<T> base is inherited with the derived class as its
 * own type argument, as in SyID : DataBase<SyID>. That gives each model static helpers typed to
 * itself, so SyID.CreateModelFromJSON(json) returns a SyID. RetMes<T> wraps such a model with a
 * message and a code, and RetMes_Path carries a plain string instead. Configuration groups URLs,
 * fonts and per-subject settings, and prints itself as indented JSON.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;

namespace GarveTec
{
    /// <summary>
    /// Has no fields of its own; the static helpers work on whatever type the derived class passes
    /// as T.
    /// </summary>
    [Serializable]
    public class DataBase<T>
    {
        #region //数据模型对象到JSON字符串
        /// <summary>
        /// 将C#的数据类型转成JSON格式的字符串 
        /// </summary>
        /// <returns>The json string.</returns>
        /// <param name="obj">Object.</param>
        public static string SaveToString(T obj)
        {
            return JsonUtility.ToJson(obj);
        }
        #endregion

        #region //JSON字符串到数据模型
        /// <summary>
        /// 将一个JSON字符串反序列化为C#的类型
        /// </summary>
        /// <returns>The model.</returns>
        /// <param name="jsonString">JSON string.</param>
        public static T CreateModelFromJSON(string jsonString)
        {
            // JsonUtility fills only serializable fields of T. A key missing from the JSON leaves
            // its field at the value a new object has, so {"userID":5} read as SyID gives syID 0.
            return JsonUtility.FromJson<T>(jsonString);
        }

        /// <summary>
        /// 将一个JSON字符串反序列化为某种类型对象的List
        /// </summary>
        /// <returns>The model list.</returns>
        /// <param name="jsonString">JSON string.</param>
        public static List<T> CreateListFromJSON(string jsonString)
        {
            // JsonUtility cannot take a top-level JSON array or a List root, so the array string
            // is wrapped in an object before it is read.
            return JsonUtility.FromJson<ListWrapper>("{\"items\":" + jsonString + "}").items;
        }

        [Serializable]
        private class ListWrapper
        {
            /// <summary>
            /// This field name must stay "items" to match the key written into the wrapper string
            /// above, or the array is not read into it.
            /// </summary>
            public List<T> items;
        }
        #endregion
    }

    [Serializable]
    public class SyID: DataBase<SyID>
    {
        public int userID;
        public int syID;
    }
    [Serializable]
    public class SyKey : DataBase<SyKey>
    {
        public string strReady;
        public string titleNameKey;
    }

    [Serializable]
    public class SyModel : DataBase<SyModel>
    {
        public int userID;
        public int syID;
        public byte[] syPicBytes;
        public byte[] syDataBytes;
    }


    /// <summary>
    /// 服务器返回的页面
    /// </summary>
    [Serializable]
    public class RetMes<T> where T:DataBase<T>
    {
        /// <summary>
        /// The constraint limits data to DataBase-derived models such as SyID or SyModel; a reply
        /// whose data is a plain string is read with RetMes_Path.
        /// </summary>
        public string msg;
        public int code;
        public T data;
    }

    [Serializable]
    public class RetMes_Path
    {
        public string msg;
        public int code;
        public string data;
    }


    /// <summary>
    /// 服务器返回的页面
    /// </summary>
    [Serializable]
    public class AlertMes
    {
        public string MesTitle;
        public string MesInfo;
    }


    /// <summary>
    /// 同步实验相关信息到页面，返回到组件
    /// </summary>
    [Serializable]
    public class TongBuMes
    {
        public string key;
        public int viewWidth;
        public int viewHeight;
        public string config;
    }



    /// <summary>
    /// 载入实验所需的信息
    /// </summary>
    [Serializable]
    public class DiscoveryMes
    {
        public string key;
        public int userID;
        public int syID;
        public string syName;
        public int isStudy;
        public string token;
        public int viewWidth;
        public int viewHeight;
        public string config;//发送时是空的
    }





    [Serializable]
    public class Configuration
    {
        public uint crc_AB;
        public string url_AB;
        public string url_Key;
        public string url_Download;
        public string url_Upload;
        public bool isTest;

        public string font_Lab;
        public string font_Blackboard;

        public Configuration_Subject config_Phy;
        public Configuration_Subject config_Chm;
        public Configuration_Subject config_Bly;

        public override string ToString()
        {
            // The true argument gives indented, multi-line JSON. The three Configuration_Subject
            // fields appear as nested objects because that class is also Serializable.
            return JsonUtility.ToJson(this, true);
        }
    }

    [Serializable]
    public class Configuration_Subject
    {
        public string name_Labroom;

    }
    public class RetDataToken : DataBase<RetDataToken>
    {
        public string token;
    }

}
