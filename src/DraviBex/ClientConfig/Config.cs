using UnityEngine;

namespace DraviBex.ClientConfig
{
    /// <summary>
    /// The client's settings asset; a game derives its own config from it.
    /// </summary>
    public class Config : ScriptableObject
    {
        /// <summary>
        /// Address of the receipt validator that checks in-app purchases.
        /// </summary>
        public string IapValidatorUrl;
    }
}
