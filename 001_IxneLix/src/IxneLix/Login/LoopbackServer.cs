/*
 * Runs a local HTTP listener that waits for one request, reads its code query parameter and
 * answers with a fixed success page. The constructor starts listening and hands the wait to a
 * worker thread. As an IEnumerator, the object keeps MoveNext true until that thread has read the
 * request, after which GetAuthCode holds the result. NonblockingListener does the same wait on the
 * calling thread. Both paths share the static m_IAsyncResult, which ListenerCallbackAsync sets and
 * the waiting code polls.
 */
using System;
using System.Collections;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;

namespace IxneLix.Login
{
    public class LoopbackServer : IEnumerator
    {
        private Thread m_WorkingThread;
        private HttpListener m_Listener;
        private string m_Code;
        private bool m_KeepWaiting;

        private static IAsyncResult m_IAsyncResult;

        public LoopbackServer(string[] addressPrefix)
        {
            m_KeepWaiting = true;
            StartlistenerThread(addressPrefix);
        }

        /// <summary>
        /// Always null, because the enumerator only signals whether to keep waiting.
        /// </summary>
        public object Current { get { return null; } }

        /// <summary>
        /// Stays true until the finally block in LoopWork clears m_KeepWaiting, even if reading the
        /// request throws.
        /// </summary>
        bool IEnumerator.MoveNext()
        {
            return m_KeepWaiting;
        }

        void IEnumerator.Reset()
        {
            if (m_WorkingThread != null)
            {
                m_WorkingThread.Abort();
            }
        }

        /// <summary>
        /// Null until the worker thread has read a request, and still null if that request had no
        /// code parameter.
        /// </summary>
        public string GetAuthCode()
        {
            return m_Code;
        }

        /// <summary>
        /// Listening starts on the calling thread before the worker begins, so a bad prefix throws
        /// from the constructor.
        /// </summary>
        private void StartlistenerThread(string[] addressPrefix)
        {
            m_Listener = new HttpListener();
            foreach (string prefix in addressPrefix)
            {
                m_Listener.Prefixes.Add(prefix);
            }
            m_Listener.Start();
            m_WorkingThread = new Thread(LoopWork);
            m_WorkingThread.Start();
        }

        private void LoopWork()
        {
            // Clearing the shared result first keeps the poll below from seeing a result left by
            // an earlier wait.
            m_IAsyncResult = null;
            var result = m_Listener.BeginGetContext(ListenerCallbackAsync, m_Listener);
            result.AsyncWaitHandle.WaitOne();
            // The wait handle can signal before the callback has stored the result, so this loop
            // polls every 10 ms until it has.
            while (m_IAsyncResult == null)
            {
                Thread.Sleep(10);
            }

            try
            {
                m_Code = GetResultFromListener(m_IAsyncResult);
            }
            finally
            {
                m_Listener.Close();
                m_Listener = null;
                m_KeepWaiting = false;
            }

        }

        /// <summary>
        /// Blocks the caller until one request arrives, then closes the listener and returns that
        /// request's code.
        /// </summary>
        public static string NonblockingListener(string[] prefixes)
        {
            try
            {
                HttpListener listener = new HttpListener();
                foreach (string prefix in prefixes)
                {
                    listener.Prefixes.Add(prefix);
                }
                listener.Start();

                m_IAsyncResult = null;
                var result = listener.BeginGetContext(ListenerCallbackAsync, listener);
                result.AsyncWaitHandle.WaitOne();
                while (m_IAsyncResult == null)
                {
                    Thread.Sleep(10);
                }

                string code;
                try
                {
                    code = GetResultFromListener(m_IAsyncResult);
                }
                finally
                {
                    listener.Close();
                }
                return code;
            }
            catch (Exception ex)
            {
                // Logs the exception and rethrows it, so the failure still reaches the caller.
                Console.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Only stores the result; EndGetContext is called later on the waiting thread.
        /// </summary>
        public static void ListenerCallbackAsync(IAsyncResult result)
        {
            m_IAsyncResult = result;
        }

        public static string GetResultFromListener(IAsyncResult result)
        {
            // AsyncState is the listener passed to BeginGetContext, so EndGetContext runs on the
            // same instance.
            HttpListener listener = (HttpListener)result.AsyncState;
            HttpListenerContext context = listener.EndGetContext(result);
            HttpListenerRequest request = context.Request;
            string code = request.QueryString.Get("code");
            string state = request.QueryString.Get("state");

            // The state value is logged and not compared with anything.
            UnityEngine.Debug.Log (state);

            // Obtain a response object.
            HttpListenerResponse response = context.Response;

            // Construct a response.
            string responseString =
                "<HTML><BODY>Login Success! Please return to the game editor!</BODY></HTML>";
            // ContentLength64 takes the UTF-8 byte count, which for this ASCII text equals the
            // character count.
            byte[] buffer = Encoding.UTF8.GetBytes(responseString);

            // Get a response stream and write the response to it.
            response.ContentLength64 = buffer.Length;
            System.IO.Stream output = response.OutputStream;
            output.Write(buffer, 0, buffer.Length);

            // You must close the output stream.
            output.Close();

            return code;
        }
    }
}
