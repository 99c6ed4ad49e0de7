/*
 * Registers the Common library's shared services in a Unity container once per container, and lets
 * other code check that this happened. Initialize resolves the container's CommonInitialization
 * instance, rejects a second run, registers the logger, event bus, component info, credentials and
 * analytics services, then registers the instance itself with its flag set. VerifyInitialized
 * resolves that same instance and throws if the flag is unset. Each step is traced through the
 * given logger, and the whole registration is timed.
 */
using System;

using Microsoft.Practices.Unity;

namespace Obrotro.Console.Common
{
    /// <summary>
    /// Initialization logic for the Common library
    /// </summary>
    public class CommonInitialization
    {
        /// <summary>
        /// Initialize the Common library. This must be called by all host components prior to using the Common library.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="componentName">Name of the component.</param>
        /// <param name="version">The version.</param>
        /// <param name="errorIdPrefix">Prefix for the unique error IDs generated for the component</param>
        /// <param name="logger">The logger.</param>
        public static void Initialize(IUnityContainer container, string componentName, string version, string errorIdPrefix, ICommonLog logger)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            logger.TraceMsg("Initializing Common library...");
            TimeSpan runningTime = OperationTimer.TimeBlock(() =>
                                                            {
                                                                try
                                                                {
                                                                    // Until the registration further down, Unity builds
                                                                    // a fresh instance of this concrete class on each
                                                                    // Resolve, so the flag reads false. After
                                                                    // registration every Resolve returns the same
                                                                    // instance, which is what makes the repeat check
                                                                    // work.
                                                                    CommonInitialization commonInitialization = container.Resolve<CommonInitialization>();

                                                                    if (commonInitialization.IsInitialized)
                                                                    {
                                                                        throw new InvalidOperationException("The Obrotro.Console.Common library has already been initialized");
                                                                    }

                                                                    // The logger goes in first because EventBus, as a
                                                                    // CommonObject, resolves ICommonLog in its
                                                                    // constructor on the next line.
                                                                    container.RegisterInstance(logger);
                                                                    container.RegisterInstance<IEventBus>(container.Resolve<EventBus>());
                                                                    container.RegisterInstance<IComponentInfo>(new ComponentInfo(version, componentName, errorIdPrefix));
                                                                    container.RegisterInstance<Services.ICredentialsService>(container.Resolve<Services.CredentialsService>());
                                                                    container.RegisterInstance<Services.IAnalyticsService>(new Services.NullAnalyticsService());

                                                                    // Registered only after every other registration has
                                                                    // succeeded, so an earlier failure leaves no flagged
                                                                    // instance and a later call can try again. Setting
                                                                    // the flag after registering still works because the
                                                                    // container holds this same reference.
                                                                    container.RegisterInstance(commonInitialization);
                                                                    commonInitialization.IsInitialized = true;
                                                                }
                                                                catch (Exception ex)
                                                                {
                                                                    logger.TraceErr("Failure initializing Common library: {0}", ex);
                                                                    throw;
                                                                }
                                                            });
            logger.TraceMsg("Common library initialized ({0:0.0}ms)", runningTime.TotalMilliseconds);
        }

        /// <summary>
        /// Throws when Initialize has not completed for this container, since resolving an
        /// unregistered CommonInitialization yields a new instance whose flag is false.
        /// </summary>
        public static void VerifyInitialized(IUnityContainer container)
        {
            if (!container.Resolve<CommonInitialization>().IsInitialized)
            {
                throw new InvalidOperationException("The Obrotro.Console.Common library has not been initialized");
            }
        }

        private bool IsInitialized { get; set; }
    }
}
