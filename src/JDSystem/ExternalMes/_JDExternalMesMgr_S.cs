/*
 * Parses external shell data into one shared static record of session fields and notifies
 * subscribers after a full record is accepted. Input can be a semicolon-separated string of
 * "key:value" items, an array of such items, or JSON. The item-based paths build a fresh
 * ExternalMes and replace the shared _externalMes only when every item parses, so a bad item
 * leaves the previous record in place. The static properties read from that shared record.
 * DelegateProxy fills the static delegate fields of a type found by metadata token, binding each
 * field to a method found from that field's own token.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;

namespace JDSystem.ExternalMes
{
    public class _JDExternalMesMgr_S
    {//接收外壳数据
        /// <summary>
        /// 外壳解析后的数据结构体
        /// </summary>
        [Serializable]
        private class ExternalMes
        {
            /// <summary>
            /// Filled by ParseOrder keys: mode to runtimeMode, unit to userUnitName, user to
            /// userName, type to userType, pwd to userPassword, and syName and syNumber to the
            /// fields of the same name.
            /// </summary>
            public string syName;
            public string syNumber;
            public string runtimeMode;
            public string userUnitName;
            public string userName;
            public string userType;
            public string userPassword;

            /// <summary>
            /// 解析外壳数据单条指令
            /// </summary>
            /// <param name="str">string指令</param>
            /// <returns>布尔是否解析成功</returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool ParseOrder(string str)
            {
                // A null item fails the whole parse, so the caller discards the record being
                // built.
                if (str == null)
                {
                    Debug.Log("传入的字符串为null");
                    return false;
                }
                // An empty item is accepted with no change, so a trailing separator passes:
                // "mode:a;" splits into "mode:a" and "", and both succeed.
                if (str == string.Empty)
                    return true;
                string[] strList = str.Split(':');
                // Exactly one colon is required: "user:a:b" gives three parts and "user" gives
                // one, and both are rejected, so a value cannot contain a colon.
                if (strList.Length != 2)
                {
                    Debug.Log("指令有误\t");
                    return false;
                }
                string key = strList[0];
                // A repeated key overwrites the earlier value, and an unknown key fails the whole
                // parse.
                switch (key)
                {
                    case "mode":
                        runtimeMode = strList[1];
                        break;
                    case "unit":
                        userUnitName = strList[1];
                        break;
                    case "user":
                        userName = strList[1];
                        break;
                    case "type":
                        userType = strList[1];
                        break;
                    case "pwd":
                        userPassword = strList[1];
                        break;
                    case "syName":
                        syName = strList[1];
                        break;
                    case "syNumber":
                        syNumber = strList[1];
                        break;
                    default:
                        Debug.Log("无法识别的指令\t" + key);
                        return false;
                }
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override string ToString()
            {
                // The JSON is pretty-printed and includes every public field, userPassword among
                // them.
                return JsonUtility.ToJson(this, true);
            }
        }

        private static ExternalMes _externalMes;
        public delegate void GetExternalMes();
        private static GetExternalMes onExternalCall;
        /// <summary>
        /// 外壳数据结构体
        /// </summary>
        public static string SyName { [MethodImpl(MethodImplOptions.NoInlining)] get { return _externalMes.syName; } }
        public static string SyNumber { [MethodImpl(MethodImplOptions.NoInlining)] get { return _externalMes.syNumber; } }
        public static string RuntimeMode { [MethodImpl(MethodImplOptions.NoInlining)] get { return _externalMes.runtimeMode; } }
        public static string UserUnitName { [MethodImpl(MethodImplOptions.NoInlining)] get { return _externalMes.userUnitName; } }
        public static string UserName { [MethodImpl(MethodImplOptions.NoInlining)] get { return _externalMes.userName; } }
        public static string UserType { [MethodImpl(MethodImplOptions.NoInlining)] get { return _externalMes.userType; } }
        public static string UserPassword { [MethodImpl(MethodImplOptions.NoInlining)] get { return _externalMes.userPassword; } }
        /// <summary>
        /// 外壳更新完数据后调用
        /// </summary>
        public static event GetExternalMes OnExternalCall
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                // Lock-free add: combine with the current list, then swap it in only if no other
                // thread changed it meanwhile; otherwise retry with the value CompareExchange
                // returned.
                GetExternalMes a, b, c;
                a = onExternalCall;
                do
                {
                    b = a;
                    c = (GetExternalMes)Delegate.Combine(b, value);
                    a = Interlocked.CompareExchange(ref onExternalCall, c, b);
                } while (a != b);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                GetExternalMes a, b, c;
                a = onExternalCall;
                do
                {
                    b = a;
                    // Same retry loop as add, but it removes the handler.
                    c = (GetExternalMes)Delegate.Remove(b, value);
                    a = Interlocked.CompareExchange(ref onExternalCall, c, b);
                } while (a != b);
            }
        }

        static _JDExternalMesMgr_S()
        {
            // Created up front so the properties return null fields instead of throwing before the
            // first parse.
            _externalMes = new ExternalMes();
        }
        /// <summary>
        /// 解析传入的外壳数据字符串
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ParseExternalMes(string strMes)
        {
            if (strMes == null)
            {
                Debug.Log("传入的字符串为null");
                return;
            }
            // Unlike ParseOrder, an empty whole message is refused and the record is not replaced.
            if (strMes == string.Empty)
            {
                Debug.Log("字符串为空");
                return;
            }
            // Example: "mode:a;user:b" gives two items, and each is applied to tmp in order.
            string[] strList = strMes.Split(';');
            ExternalMes tmp = new ExternalMes();
            for (int i = 0; i < strList.Length; i++)
            {
                // The first failing item abandons tmp, and no event is raised.
                if (!tmp.ParseOrder(strList[i]))
                    return;
            }
            _externalMes = tmp;

            // The check is needed because the delegate is null when no handlers are subscribed.
            if (onExternalCall != null)
                onExternalCall.Invoke();
        }


        /// <summary>
        /// 解析传入的外壳数据字符串数组
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ParseExternalMes(string[] strArray)
        {
            if (strArray == null)
            {
                Debug.Log("字符串数组为空");
                return;
            }
            // An empty array skips the loop, so the record is replaced by one with all null fields
            // and the event still fires.
            ExternalMes tmp = new ExternalMes();
            //设置外壳变量
            for (int i = 0; i < strArray.Length; ++i)
            {
                if (!tmp.ParseOrder(strArray[i]))
                    return;
            }
            //更新
            _externalMes = tmp;

            if (onExternalCall != null)
                onExternalCall.Invoke();
        }
        /// <summary>
        /// 解析传入的外壳数据Json字符串
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ParseExternalMes_Json(string strMes)
        {
            try
            {
                // Fields are matched by name. Handlers run inside the try, so an exception from a
                // handler is also caught and only logged.
                _externalMes = JsonUtility.FromJson<ExternalMes>(strMes);
                if (onExternalCall != null)
                    onExternalCall.Invoke();
            }
            catch (Exception)
            {
                Debug.Log("字符串数组为空");
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Log()
        {
            // Returns the JSON of whichever record is currently shared.
            return _externalMes.ToString();
        }
    }
}

namespace ProxyRuntime
{
    internal class DelegateProxy
    {
        internal static Module manifestModule;
        [MethodImpl(MethodImplOptions.NoInlining)]
        static DelegateProxy()
        {
            // Tokens passed to InitializeProxies are resolved against this assembly's manifest
            // module.
            manifestModule = typeof(DelegateProxy).Assembly.ManifestModule;
        }
        internal delegate void ObjectAction(object o);
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeProxies(int typemdt)
        {
            // The type is found by adding a fixed constant to the caller's number before resolving
            // it as a type token.
            Type type = manifestModule.ResolveType(33554432 + typemdt);
            FieldInfo[] fields = type.GetFields();
            FieldInfo fieldInfo;
            MethodInfo methodInfo;
            for (int i = 0; i < fields.Length; i++)
            {
                fieldInfo = fields[i];
                // Each field's own metadata token, plus a fixed constant, is resolved and cast to
                // MethodInfo.
                methodInfo = (MethodInfo)manifestModule.ResolveMethod(fieldInfo.MetadataToken + 100663296);
                // Sets the static field (null target) to a delegate of the field's own type bound
                // to that method. CreateDelegate throws if the signatures do not match.
                fieldInfo.SetValue(null, (MulticastDelegate)Delegate.CreateDelegate(fieldInfo.FieldType, methodInfo));
            }
        }
    }
}
