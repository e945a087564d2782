using System;
using System.Collections.Generic;
using ReceiptValidator;
using UnityEngine.Purchasing;

namespace IapValidator
{
    /// <summary>
    /// Asks the receipt validator at its address whether a bought product's receipt is a real payment.
    /// </summary>
    public class IapValidatorClient
    {
        private readonly string _url;

        public IapValidatorClient(string url)
        {
            _url = url;
        }

        /// <summary>
        /// callback gets the product and the validator's answer; the answer is null when no validator answered.
        /// </summary>
        public void ValidateReceipt(Product product, Action<Product, ValidationResult> callback)
        {
            var answer = ReceiptValidatorServer.Handle(_url, product.definition.id, product.receipt);
            var fields = answer == null ? null : MiniJson.JsonDecode(answer) as Dictionary<string, object>;
            callback(product, fields == null ? null : new ValidationResult { IsValid = (bool)fields["IsValid"], IsTest = (bool)fields["IsTest"] });
        }
    }
}
