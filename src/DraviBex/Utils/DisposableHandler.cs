using System;
using UnityEngine;

namespace DraviBex.Utils
{
    /// <summary>
    /// Ties an IDisposable to a game object: Content is disposed when the object is destroyed.
    /// </summary>
    public class DisposableHandler : MonoBehaviour
    {
        public IDisposable Content { get; set; }

        private void OnDestroy()
        {
            if (Content != null)
            {
                Content.Dispose();
            }
        }
    }
}
