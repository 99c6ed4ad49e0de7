using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Abstract class which provides WPF style property bag functionality for an object. This 
    /// provides properties through a dictionary and can be used in an abstract way. This is to
    /// provide design flexibility in the future where we do not want to create a class for every
    /// object which we are storing properties for.
    /// </summary>
    [Serializable]
    public abstract class ObjectWithPropertyBag : INotifyPropertyChanged
    {
        private PropertyBag _propertyBag;

        protected ObjectWithPropertyBag()
        {
            _propertyBag = new PropertyBag();
            // Bag changes are re-raised as this object's PropertyChanged, with this object as
            // sender.
            _propertyBag.PropertyChanged += PropertyBagPropertyChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected ObjectWithPropertyBag CloneObjectWithPropertyBag()
        {
            // MemberwiseClone copies the event delegate and the bag reference. Both are reset
            // below, so the clone neither notifies the original's listeners nor shares its bag.
            var clone = (ObjectWithPropertyBag)MemberwiseClone();
            clone.PropertyChanged = null;
            clone.ClonePropertyBag();
            return clone;
        }

        /// <summary>
        /// Call this to propagate a static property change; it handles the data-binding
        /// machinery but is otherwise the exact same as the original method call.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="property"></param>
        protected void OnPropertyChanged<T>(Expression<Func<T>> property)
        {
            // Takes the name from a lambda like () => Title, so a rename also changes the name
            // that is raised.
            var propName = ReflectionUtilities.GetPropertyName(property);
            OnPropertyChanged(propName);
        }

        private void PropertyBagPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }
        
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void ClonePropertyBag()
        {
            // Unhooks before swapping, then hooks the copied bag, so only the clone's own bag
            // drives its notifications.
            _propertyBag.PropertyChanged -= PropertyBagPropertyChanged;
            _propertyBag = _propertyBag.Clone();
            _propertyBag.PropertyChanged += PropertyBagPropertyChanged;
        }

        protected PropertyBag PropertyBag
        {
            get { return _propertyBag; }
        }
    }
}
