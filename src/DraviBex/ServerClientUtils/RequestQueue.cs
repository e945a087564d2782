using System;
using System.Collections.Generic;
using Backend;
using DraviBex.SaveSystem;
using DraviBex.ServerShared;
using DraviBex.UniversalSerializer;
using UnityDI;

namespace DraviBex.ServerClientUtils
{
    /// <summary>
    /// Sends requests to the backend in the order they were made and hands each answer to its callback. Once frozen
    /// it holds every request until the game starts again.
    /// </summary>
    public class RequestQueue : IPlayerIdProvider
    {
        private const string PlayerIdKey = "PlayerId";

        [Dependency]
        private IStorage _storage;

        private readonly Queue<KeyValuePair<string, Request>> _requests = new Queue<KeyValuePair<string, Request>>();
        private readonly Queue<Action<Response, DataCollection>> _callbacks = new Queue<Action<Response, DataCollection>>();
        private bool _frozen;

        /// <summary>
        /// Made on the first start and kept in the storage.
        /// </summary>
        public Guid PlayerId
        {
            get
            {
                var stored = _storage.Read(PlayerIdKey);
                if (stored == null)
                {
                    PlayerId = Guid.NewGuid();
                    return PlayerId;
                }
                return new Guid(stored);
            }
            set { _storage.Write(PlayerIdKey, value.ToByteArray()); }
        }

        public void SendRequest(string name, Request request, Action<Response, DataCollection> callback)
        {
            request.PlayerId = PlayerId;
            _requests.Enqueue(new KeyValuePair<string, Request>(name, request));
            _callbacks.Enqueue(callback);
            while (!_frozen && _requests.Count > 0)
            {
                var next = _requests.Dequeue();
                var answer = BackendServer.Handle(next.Key, Serializer.Serialize(next.Value));
                _callbacks.Dequeue()(Serializer.Deserialize<Response>(answer), Serializer.Deserialize<DataCollection>(answer));
            }
        }

        public void Freeze()
        {
            _frozen = true;
        }

        /// <summary>
        /// Drops the requests not sent yet.
        /// </summary>
        public void Clear()
        {
            _requests.Clear();
            _callbacks.Clear();
        }
    }
}
