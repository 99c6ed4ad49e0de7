using System;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Contains base information about the component hosting the Common library
    /// </summary>
    internal sealed class ComponentInfo : IComponentInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentInfo"/> class.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <param name="componentName">Name of the component.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Version
        /// or
        /// Component
        /// </exception>
        internal ComponentInfo(string version, string componentName, string errorIdPrefix)
        {
            // All three values are required. An empty string is rejected the same way as null.
            if (string.IsNullOrEmpty(version))
            {
                throw new ArgumentNullException("version");
            }
            if (string.IsNullOrEmpty(componentName))
            {
                throw new ArgumentNullException("componentName");
            }
            // The prefix is placed in front of every generated error ID, so it must not be empty.
            if (string.IsNullOrEmpty(errorIdPrefix))
            {
                throw new ArgumentNullException("errorIdPrefix");
            }
            Version = version;
            ComponentName = componentName;
            ErrorIdPrefix = errorIdPrefix;
        }

        #region IComponentInfo Members

        public string Version { get; private set; }
        public string ComponentName { get; private set; }
        public string ErrorIdPrefix { get; private set; }
        #endregion
    }
}
