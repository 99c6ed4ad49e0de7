/*
 * Turns lambdas such as () => x.Name or m => m.Name into a member name or a property type by
 * reading the expression tree without running it. Each method rejects a null lambda and looks for
 * a MemberExpression in the body. The overloads taking a model parameter first unwrap a
 * UnaryExpression, the conversion that boxes or casts the member. Where no member access is found,
 * each method throws NotSupportedException.
 */
namespace Obrotro.Console.Common
{
    using System;
    using System.Linq.Expressions;
    using System.Reflection;

    public static class ReflectionUtilities
    {
        /// <summary>
        /// Only a body that is itself a member access is accepted: for () =&gt; order.Customer.Name
        /// the outermost member wins and gives "Name", while () =&gt; GetName() throws.
        /// </summary>
        public static string GetPropertyName<T>(Expression<Func<T>> property)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            var expression = property.Body as MemberExpression;
            if (expression == null)
            {
                throw new NotSupportedException("GetPropertyName: Property not found");
            }

            // Member.Name covers fields as well as properties, so a field access is accepted here
            // too.
            return expression.Member.Name;
        }

        public static string GetPropertyName<TModel>(Expression<Func<TModel, object>> property)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            var expression = property.Body as MemberExpression;
            if (expression == null)
            {
                // A value-type member such as m => m.Count is boxed to object, so the body is
                // Convert(m.Count) and the member sits in Operand.
                var cast = property.Body as UnaryExpression;
                if (cast == null)
                {
                    throw new NotSupportedException("GetPropertyName: Property not found");
                }

                expression = cast.Operand as MemberExpression;
            }

            // Reached when the unary operand is not a member access, such as a cast around a
            // method call.
            if (expression == null)
            {
                throw new NotSupportedException("GetPropertyName: Property not found");
            }

            return expression.Member.Name;
        }

        public static string GetPropertyName<TModel, TProperty>(Expression<Func<TModel, TProperty>> property)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            var expression = property.Body as MemberExpression;
            if (expression == null)
            {
                var cast = property.Body as UnaryExpression;
                if (cast == null)
                {
                    throw new NotSupportedException("GetPropertyName: Property not found");
                }

                expression = cast.Operand as MemberExpression;
            }

            if (expression == null)
            {
                throw new NotSupportedException("GetPropertyName: Property not found");
            }

            return expression.Member.Name;
        }

        public static Type GetPropertyType<TModel>(Expression<Func<TModel, object>> property)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            var expression = property.Body as MemberExpression;
            if (expression == null)
            {
                var cast = property.Body as UnaryExpression;
                if (cast == null)
                {
                    throw new NotSupportedException("GetPropertyName: Property not found");
                }

                expression = cast.Operand as MemberExpression;
            }

            if (expression == null)
            {
                throw new NotSupportedException("GetPropertyName: Property not found");
            }

            // Only properties yield a type, so a field access passes the checks above but returns
            // null here.
            PropertyInfo info = expression.Member as PropertyInfo;
            if (info != null)
            {
                return info.PropertyType;
            }

            return null;
        }

        /// <summary>
        ///     Gets the name of the owning type's full graph of properties, separated by dots.  So instead of FriendlyName
        ///     it would return app.FriendlyName
        /// </summary>
        public static string GetQualifiedPropertyName<TModel>(Expression<Func<TModel>> property)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            var expression = property.Body as MemberExpression;
            if (expression == null)
            {
                throw new NotSupportedException("GetPropertyName: Property not found");
            }

            var returnValue = string.Empty;
            bool first = true;

            // Starting at the end of the list and walking backwards
            while (expression != null)
            {
                // Each name is put in front of the text built so far, and only names after the
                // first get a dot between them.
                returnValue = first ? expression.Member.Name + returnValue : expression.Member.Name + "." + returnValue;
                first = false;
                // The walk moves to the owner of each member and stops at the first owner that is
                // not a member access: a parameter, a constant, or null for a static member. For
                // () => this.app.Settings.FriendlyName it builds FriendlyName, then
                // Settings.FriendlyName, then app.Settings.FriendlyName.
                expression = expression.Expression as MemberExpression;
            }

            return returnValue;
        }
    }
}
