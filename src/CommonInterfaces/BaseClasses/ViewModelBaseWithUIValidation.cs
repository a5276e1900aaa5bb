using System.Collections.Generic;

namespace Tallenex.CommonInterfaces.BaseClasses
{
    /// <summary>
    /// View model that keeps the binding validation errors UIValidation hands it, one message per
    /// binding path.
    /// </summary>
    public class ViewModelBaseWithUIValidation
    {
        public Dictionary<string, string> UIValidationErrors { get; } = new Dictionary<string, string>();

        public void AddUIValidationError(string fieldName, string message)
        {
            UIValidationErrors[fieldName] = message;
        }

        public void RemoveUIValidationError(string fieldName)
        {
            UIValidationErrors.Remove(fieldName);
        }
    }
}
