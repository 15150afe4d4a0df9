using System;
using System.Collections;
using System.Collections.Generic;
using SPASProtocol;
using SPASProtocol.Utility;
using SPASUnity.Library;
using UnityEngine;

namespace SPASUnity.Networks
{
    /// <summary>
    /// Posts each request, wrapped in a RequestPacket with the service, tracking and (when the
    /// request needs one) session, to NetworkConfig.RequestUrl. Requests wait in a queue and go one
    /// at a time; a priority request goes to the front. No answer within the timeout, a transport
    /// error or an unreadable answer is CONNECTION_FAIL.
    /// </summary>
    public class NetworkManager : TMonoSingleton<NetworkManager>
    {
        private ServiceAuthInfo m_service;
        private TrackingInfo m_tracking;
        private SessionAuthInfo m_session;

        private readonly List<IEnumerator> m_queue = new List<IEnumerator>();
        private bool m_isProcessing = false;

        /// <summary>
        /// Local UTC time of the last answer from the server, whatever it said.
        /// </summary>
        public DateTime NetworkSyncLocalTime { get; private set; }

        public override void Initialize()
        {
        }

        public override void Destroy()
        {
        }

        public void SetService(ServiceAuthInfo service)
        {
            m_service = service;
        }

        public void SetTracking(TrackingInfo tracking)
        {
            m_tracking = tracking;
        }

        public void SetSession(SessionAuthInfo session)
        {
            m_session = session;
        }

        public bool InProcessing()
        {
            return m_isProcessing;
        }

        public void RequestMessage<TReq, TRes>(TReq message, Action<TRes> onSuccess, Action<RequestErrorType> onFail, bool needSession, float timeout, bool isPriority)
        {
            m_queue.Insert(isPriority ? 0 : m_queue.Count, send(message, onSuccess, onFail, needSession, timeout));

            if (m_isProcessing == false)
            {
                m_isProcessing = true;
                StartCoroutine(process());
            }
        }

        private IEnumerator process()
        {
            while (m_queue.Count > 0)
            {
                var request = m_queue[0];
                m_queue.RemoveAt(0);

                // A coroutine of its own, so a callback that throws ends only its request.
                yield return StartCoroutine(request);
            }
            m_isProcessing = false;
        }

        private IEnumerator send<TReq, TRes>(TReq message, Action<TRes> onSuccess, Action<RequestErrorType> onFail, bool needSession, float timeout)
        {
            var packet = new RequestPacket()
            {
                MessageType = typeof(TReq).FullName,
                Message = ((ProtoExtention<TReq>)message).Encode(),
                Service = m_service,
                Tracking = m_tracking,
            };

            // Without a session the server answers SESSION_AUTH_FAIL, and the caller logs in.
            if (needSession && m_session != null)
            {
                m_session.RequestNum++;
                packet.Session = m_session;
            }

            var www = new WWW(NetworkConfig.RequestUrl, ((ProtoExtention<RequestPacket>)packet).Encode());
            // Wall clock, not the frame clock: a test stepping frames quickly must not time out a
            // request that the server is still answering.
            var limit = DateTime.UtcNow.AddSeconds(timeout);

            while (www.isDone == false && DateTime.UtcNow < limit)
                yield return null;

            ResultPacket result = null;
            if (www.isDone && www.error == null)
            {
                try
                {
                    result = ProtobufUtility.Deserialize<ResultPacket>(www.bytes);
                }
                catch (Exception)
                {
                    result = null;
                }
            }
            www.Dispose();

            if (result == null)
            {
                onFail(RequestErrorType.CONNECTION_FAIL);
                yield break;
            }

            NetworkSyncLocalTime = DateTime.UtcNow;

            if (result.Error != RequestErrorType.NONE)
            {
                onFail(result.Error);
            }
            else
            {
                onSuccess(ProtobufUtility.Deserialize<TRes>(result.Message ?? new byte[0]));
            }
        }
    }
}
