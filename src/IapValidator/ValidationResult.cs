namespace IapValidator
{
    /// <summary>
    /// The validator's answer: IsValid when the receipt is a real payment, IsTest when it came from a test purchase.
    /// </summary>
    public class ValidationResult
    {
        public bool IsValid;
        public bool IsTest;
    }
}
