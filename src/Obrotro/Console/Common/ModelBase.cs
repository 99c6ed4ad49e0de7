namespace Obrotro.Console.Common
{
    /// <summary>
    /// This class has no functionality of its own other
    /// that to act as a marker to the test suite that
    /// properties which hold instances of classes
    /// derived from here are "Model" properties
    /// and should thus not be checked against the rules for
    /// "View Model" properties.
    /// </summary>
    public abstract class ModelBase : ObjectWithPropertyBag
    {
        /// <summary>
        /// Empty on purpose. Derived models get the property bag and change notification from
        /// ObjectWithPropertyBag.
        /// </summary>
        protected ModelBase()
        {
        }
    }
}
