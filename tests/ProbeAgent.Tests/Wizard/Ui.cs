using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using ProbeEndPoint;
using Xunit;

namespace ProbeAgent.Tests.Wizard
{
    /// <summary>
    /// The wizard tests share the registry and the display, so they run alone.
    /// </summary>
    [CollectionDefinition("Wizard", DisableParallelization = true)]
    public class WizardCollection
    {
    }

    /// <summary>
    /// Runs wizard code on one STA thread, as WinForms wants, and drives the forms through their
    /// controls (the designer's fields) and event handlers.
    /// </summary>
    internal static class Ui
    {
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
        private static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();

        static Ui()
        {
            var thread = new Thread(() => { foreach (var action in Work.GetConsumingEnumerable()) action(); }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>Runs the action on the UI thread, then disposes every form it left open.</summary>
        public static void Run(Action action)
        {
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                Work.Add(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e is TargetInvocationException t ? t.InnerException : e); }
                    finally
                    {
                        foreach (var form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
                        done.Set();
                    }
                });
                done.Wait();
            }

            error?.Throw();
        }

        public static void Pump()
        {
            for (int i = 0; i < 10; i++) { Application.DoEvents(); Thread.Sleep(10); }
        }

        public static T Show<T>(T form) where T : Form
        {
            form.Show();
            Pump();
            return form;
        }

        public static T Get<T>(Form form, string field) => (T)form.GetType().GetField(field, Private).GetValue(form);

        public static void Call(Form form, string handler) => form.GetType().GetMethod(handler, Private).Invoke(form, new object[] { form, EventArgs.Empty });

        public static void Click(Form form, string button)
        {
            Get<Button>(form, button).PerformClick();
            Pump();
        }

        /// <summary>Types text into a box one key at a time, as its key handler sees it.</summary>
        public static void Type(Form form, string box, string handler, string text)
        {
            for (int i = 1; i <= text.Length; i++)
            {
                Get<TextBox>(form, box).Text = text.Substring(0, i);
                Call(form, handler);
            }
        }

        /// <summary>The visible page of type T.</summary>
        public static T Page<T>() where T : Form => Application.OpenForms.OfType<T>().Single(f => f.Visible);

        public static string Text(string key) =>
            new ResourceManager("ProbeEndpointUI.Properties.ProbeEndpointUIStrings", typeof(ProbeEndpointUI.Program).Assembly).GetString(key);
    }

    /// <summary>Settings as the wizard stores them.</summary>
    internal static class Settings
    {
        public static FormData Sample() => new FormData
        {
            AuthenticationMode = 0,
            StorefrontURL = "https://store.example.test/Obrotro/StoreWeb",
            StorefrontUsername = "corp\\probe",
            StorefrontPassword = "store-secret",
            SiteAggregationCheckBoxChecked = true,
            CloudCheckBoxChecked = false,
            ObrotroDirectorURL = "https://director.example.test/Director",
            ObrotroDirectorUsername = "probe",
            ObrotroDirectorPassword = "director-secret",
            ObrotroDirectorDomain = "corp",
            ObrotroSiteId = "site-1",
            ObrotroSiteName = "Site One",
        };

        public static void Store(FormData d)
        {
            Assert.True(ConfigManager.StoreConfigSF(new ConfigData { Url = d.StorefrontURL, UserName = d.StorefrontUsername, Password = d.StorefrontPassword, StorefrontSiteAggregation = 1, AuthenticationMode = d.AuthenticationMode }));
            Assert.True(ConfigManager.StoreConfigDir(new DirectorConfigData { Url = d.ObrotroDirectorURL, UserName = d.ObrotroDirectorUsername, Password = d.ObrotroDirectorPassword, Domain = d.ObrotroDirectorDomain, SiteId = d.ObrotroSiteId, SiteName = d.ObrotroSiteName }));
        }

        /// <summary>Runs the action with the key SF or DIR missing, so the service cannot store it.</summary>
        public static void WithoutKey(string name, Action action)
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Obrotro\ProbeAgent\" + name);
            try { action(); }
            finally { Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Obrotro\ProbeAgent\" + name).Dispose(); }
        }

        /// <summary>Empties the store and Director keys, as the installer leaves them.</summary>
        public static void Clear()
        {
            foreach (var name in new[] { "SF", "DIR" })
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Obrotro\ProbeAgent\" + name, true))
                {
                    foreach (var value in key.GetValueNames()) key.DeleteValue(value);
                }
            }
        }
    }
}
