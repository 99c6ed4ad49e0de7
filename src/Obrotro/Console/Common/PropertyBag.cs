 using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Obrotro.Console.Common
{
    // Note: This class is different from System.Runtime.PropertyBag which is
    // an internal class of Windows Presenation Framework.
    // This class is a flexible way to store properties and values for Plugins. This class is very
    // much NOT like a Dictionary

    // One design decision that was made is that we don't need to be able to store different values for the same name/ path.
    // This supports the notion that a given property on a Plugin can only hold one value!

    // It's important to note that Equals/ == are not overridden on this class; you should probably not rely on
    // Object.ReferenceEquals for comparing PropertyBags

    /// <summary>
    ///     A property bag is a bag of myriad properties, values, and paths which allows getting and setting in a manner
    ///     consistent with hierarchy
    /// </summary>
    public sealed class PropertyBag : INotifyPropertyChanged
    {
        // Instrumentation only
        private readonly int _id;
        /// <summary>
        /// Source of the per-bag id. It is incremented atomically, so no two bags get the same id.
        /// </summary>
        private static int _nextId;

        public PropertyBag()
            : this(new PropertyCollection())
        {
        }

        private readonly object _sync = new object();

        private readonly PropertyCollection _propertyCollection;

        private PropertyBag(PropertyCollection propertyCollection)
        {
            // Besides instrumentation, this id fixes the lock order in Duplicate.
            this._id = Interlocked.Increment(ref _nextId); // Instrumentation only
            this._propertyCollection = propertyCollection;
        }

        /// <summary>
        ///     Clones this property bag, providing a separate instance of the bag.  Modifying either will not be reflected in the
        ///     other
        /// </summary>
        /// <remarks>You may wish to use <see cref="Duplicate" /> to make two bags equal to one another</remarks>
        public PropertyBag Clone()
        {
            lock (this._sync)
            {
                // The copy is taken under the lock so it is consistent. Only the entries are
                // separate; reference-type values are shared by both bags.
                return new PropertyBag((PropertyCollection)this._propertyCollection.Clone());
            }
        }

        /// <summary>
        ///     Sets the given property
        /// </summary>
        /// <returns>true if the value changed</returns>
        public bool Set<T>(string name, T value)
        {
            lock (this._sync)
            {
                // Comparing against Get means an absent key compares as default(T). Set("Count",
                // 0) on an empty bag returns false, stores nothing and raises no event.
                var currentValue = this.Get<T>(name);
                if (AreEqual(value, currentValue))
                {
                    return false;
                }

                this._propertyCollection[name] = value;
            }

            // The event is raised after the lock is released, so handlers run without holding this
            // bag's lock.
            this.OnPropertyChanged(name);
            return true;
        }

        /// <summary>
        ///     Sets the given property, inferring the property name from the caller method. Do not use this with lambdas!
        /// </summary>
        /// <returns>true if the value changed</returns>
        /// <param name="value">The value of the property.</param>
        /// <param name="caller">Do not pass this, the compiler will fill this in.</param>
        /// <remarks>You cannot use this method in a (non-async) lambda since DynamicCallerMemberName is not supported</remarks>
        public bool SetAuto<T>(T value, [CallerMemberName] string caller = null)
        {
            if (caller == null)
            {
                // This is null only when a caller passes null explicitly or the compiler does not
                // fill in CallerMemberName.
                throw new ArgumentNullException(nameof(caller), "caller must not be null, are you compiling with vs2012?");
            }

            return this.Set(caller, value);
        }

        /// <summary>
        ///     Gets the value of the given property, inferring the property name from the caller method. Do not use this with
        ///     lambdas!
        /// </summary>
        /// <param name="caller">Do not pass this, the compiler will fill this in.</param>
        /// <remarks>Use <see cref="Set{T}(string,T)" /> This method does not auto-set the property to a default value.</remarks>
        public T GetAuto<T>([CallerMemberName] string caller = null)
        {
            if (caller == null)
            {
                throw new ArgumentNullException(nameof(caller), "caller must not be null, are you compiling with vs2012?");
            }

            return this.Get<T>(caller);
        }

        /// <summary>
        ///     Gets the value of the given property, inferring the property name from the caller method. Do not use this with
        ///     lambdas!
        /// </summary>
        /// <param name="defaultValue">The value to return if this property is not already set.</param>
        /// <param name="caller">Do not pass this, the compiler will fill this in.</param>
        /// <remarks>Use <see cref="Set{T}(string,T)" /> This method does not auto-set the property to the default value.</remarks>
        public T GetAuto<T>(T defaultValue, [CallerMemberName] string caller = null)
        {
            if (caller == null)
            {
                throw new ArgumentNullException(nameof(caller), "caller must not be null, are you compiling with vs2012?");
            }

            return this.Get(caller, defaultValue);
        }

        /// <summary>
        ///     Sets the given property
        /// </summary>
        /// <returns>true if the value changed</returns>
        public bool Set<T>(Expression<Func<T>> expression, T value)
        {
            return this.Set(ReflectionUtilities.GetPropertyName(expression), value);
        }

        /// <summary>
        ///     Returns default(T) if value cannot be set
        /// </summary>
        public T Get<T>(string name)
        {
            return this.Get(name, default(T));
        }

        /// <summary>
        ///     Default value to return when the value cannot be determined
        /// </summary>
        public T Get<T>(string name, T defaultValue)
        {
            lock (this._sync)
            {
                // A missing key and a stored null both yield defaultValue. A stored value of
                // another type throws InvalidCastException.
                return (T)(this._propertyCollection[name] ?? defaultValue);
            }
        }

        /// <summary>
        ///     Gets the value of the given property
        /// </summary>
        public T Get<T>(Expression<Func<T>> expression)
        {
            return this.Get<T>(ReflectionUtilities.GetPropertyName(expression));
        }

        /// <summary>
        ///     Makes the current property bag's fields the same as the other collection. That means evicting extra fields,
        ///     adding missing fields, and updating fields with differing values
        /// </summary>
        public void Duplicate(PropertyBag other)
        {
            // Lock acquisitions in two relevant threads must not conflict, synchronize all access on the bags
            if (this._id < other._id)
            {
                // Both bags are always locked in ascending id order, so two threads duplicating
                // the same pair in opposite directions cannot deadlock. When other is this bag,
                // the same lock is taken twice, which Monitor allows.
                lock (this._sync)
                {
                    lock (other._sync)
                    {
                        this.DuplicateInternal(other);
                    }
                }
            }
            else
            {
                lock (other._sync)
                {
                    lock (this._sync)
                    {
                        this.DuplicateInternal(other);
                    }
                }
            }
        }

        /// <summary>
        ///     We are assuming we're already inside the synchronization block and just doing the physical duplication here
        /// </summary>
        private void DuplicateInternal(PropertyBag other)
        {
            // ReSharper disable once PossibleMultipleEnumeration
            var thisCollection = this._propertyCollection.Keys.Cast<string>();
            // Materialized so the key list is fixed before this collection is written.
            var otherCollection = other._propertyCollection.Keys.Cast<string>().ToList();

            // Do not use 'thisCollection' directly as we're modifying it in the body
            foreach (var key in thisCollection.Except(otherCollection).ToList())
            {
                // Keys missing from the other bag are cleared to null rather than removed. Keys
                // that are already null or hold a value-type default are left alone and raise no
                // event.
                if (IsDefault(this._propertyCollection[key]))
                {
                    continue;
                }

                this._propertyCollection[key] = null;
                this.OnPropertyChanged(key);
            }

            // ReSharper disable once PossibleMultipleEnumeration, ReSharper disable once LoopCanBeConvertedToQuery
            foreach (var key in otherCollection)
            {
                // A key absent here reads as null, so it is copied and notified unless the other
                // value is null too.
                if (AreEqual(other._propertyCollection[key], this._propertyCollection[key]))
                {
                    continue;
                }

                this._propertyCollection[key] = other._propertyCollection[key];
                this.OnPropertyChanged(key);
            }
        }

        private static bool AreEqual(object left, object right)
        {
            // Reference types other than string count as equal only when they are the same
            // instance. Setting a new but equal object therefore always replaces the value and
            // raises the event.
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if (left == null || right == null)
            {
                return false;
            }

            var type = left.GetType();
            // Values of different runtime types are never equal, so a boxed int 1 and a boxed long
            // 1 differ.
            if (type != right.GetType())
            {
                return false;
            }

            // Also acceptable would be an implementation of IEquatable. For now, we let reference equality do the work for us
            if (type.IsValueType || type == typeof(string))
            {
                return Equals(left, right);
            }

            return false;
        }

        private static bool IsDefault(object o)
        {
            if (o == null)
            {
                return true;
            }

            var type = o.GetType();
            // Null, 0, false and other value-type defaults all count as default; a reference-type
            // value never does.
            return type.IsValueType && Equals(o, Activator.CreateInstance(type));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
