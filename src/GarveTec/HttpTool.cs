/*
 * Runs HTTP GET and POST requests as Unity coroutines built on UnityWebRequest, and returns
 * results through delegate callbacks instead of return values. A caller must step each enumerator,
 * usually with StartCoroutine, because the request is only created and sent on the first step. A
 * status of exactly 200 delivers the body as text or bytes. Any other status delivers a formatted
 * error string through the same callback. The methods share no state, and each request is disposed
 * when its using block ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace GarveTec
{
    public class HttpTool
    {
        /// <summary>
        /// 获取网络请求结果
        /// </summary>
        /// <param name="url"></param>
        /// <param name="callBack"></param>
        /// <returns></returns>
        public IEnumerator GetWebData(string url, string token, CallBack_Result callBack)
        {
            using (UnityWebRequest request = UnityWebRequest.Get(url))
            {
                // The token is added after "Bearer " without any check, so a null or empty token
                // still sends the header with only the prefix.
                request.SetRequestHeader("Authorization", "Bearer " + token);
                yield return request.SendWebRequest();
                // Only exactly 200 counts as success, so a 201 or 204 reply is reported as an
                // error string and its body is dropped.
                if (request.responseCode != 200)
                {
                    callBack?.Invoke($"请求接口错误code{request.responseCode}-{request.error}");
                }
                else
                {
                    callBack?.Invoke(request.downloadHandler.text);
                }
            }
        }

        /// <summary>
        /// 获取网络字符串
        /// </summary>
        /// <param name="url"></param>
        /// <param name="callBack"></param>
        /// <returns></returns>
        public IEnumerator GetWebFile_Str(string url, CallBack_Result callBack, CallBack_Progress callBack_Progress)
        {
            using (UnityWebRequest request = UnityWebRequest.Get(url))
            {
                request.downloadHandler = new DownloadHandlerBuffer();
                // The send is not yielded; instead the loop below polls isDone so that progress
                // can be reported once per frame.
                request.SendWebRequest();
                while (true)
                {
                    if (request.isDone)
                    {
                        break;
                    }
                    else
                    {
                        if (callBack_Progress != null)
                        {
                            // downloadProgress runs from 0 to 1 and is reported only while the
                            // request is unfinished, so the callback may never receive the final
                            // 1.
                            callBack_Progress(request.downloadProgress);
                        }
                        yield return new WaitForEndOfFrame();
                    }
                }
                if (request.responseCode != 200)
                {
                    if (callBack != null)
                    {
                        callBack($"请求接口错误code{request.responseCode}-{request.error}");
                    }
                }
                else
                {
                    if (callBack != null)
                    {
                        callBack(request.downloadHandler.text);
                    }
                }
            }
        }

        /// <summary>
        /// The string is either the response body or the error message, so callers must tell the
        /// two apart by content.
        /// </summary>
        public delegate void CallBack_Result(string result);
        public delegate void CallBack_Progress(float progress);

        /// <summary>
        /// 二进制格式的文件
        /// </summary>
        /// <param name="url"></param>
        /// <param name="callBack"></param>
        /// <returns></returns>
        public IEnumerator GetWebFile_Bytes(string url, CallBack_Bytes callBack)
        {
            using (UnityWebRequest request = UnityWebRequest.Get(url))
            {
                request.downloadHandler = new DownloadHandlerBuffer();

                yield return request.SendWebRequest();
                if (request.responseCode != 200)
                {
                    if (callBack != null)
                    {
                        // On failure the bytes are null and the message carries the code, while
                        // success pairs the data with "ok"; callers can test the bytes for null.
                        callBack(null, $"请求接口错误code{request.responseCode}-{request.error}");
                    }
                }
                else
                {
                    if (callBack != null)
                    {
                        callBack(request.downloadHandler.data, "ok");
                    }
                }
            }
        }
        public delegate void CallBack_Bytes(byte[] bytes, string result);

        /// <summary>
        /// 获取网络请求结果 Post
        /// </summary>
        /// <param name="url"></param>
        /// <param name="callBack"></param>
        /// <returns></returns>
        public IEnumerator PostWebData(string url, string token, string postData, CallBack_Result callBack)
        {
            using (UnityWebRequest request = new UnityWebRequest(url, "POST"))
            {
                // A null postData makes GetBytes throw before any request is sent.
                var body = Encoding.UTF8.GetBytes(postData);

                request.uploadHandler = new UploadHandlerRaw(body);
                request.downloadHandler = new DownloadHandlerBuffer();

                request.SetRequestHeader("Authorization", "Bearer " + token);
                // The body is sent as raw UTF-8 with a JSON content type, but nothing checks that
                // postData is valid JSON.
                request.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
                yield return request.SendWebRequest();
                if (request.responseCode != 200)
                {
                    callBack?.Invoke($"请求接口错误code{request.responseCode}-{request.error}");
                }
                else
                {
                    callBack?.Invoke(request.downloadHandler.text);
                }
            }
        }

        public delegate void CallBack_Data<T>(T data) where T : DataBase<T>;
    }
}
