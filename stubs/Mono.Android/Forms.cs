// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android), which needs Android.
// It runs the app's Forms pages on one main thread: posted work and awaits come back to that thread,
// timers run on a clock that the device stand-in moves, modal pages stack up, alerts wait for an answer
// from the device, opened links are shown, and each exported renderer is created for its views.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        public static Context Context { get; private set; }

        /// <summary>
        /// Xamarin.Forms picks Phone or Tablet from the device, but this stub always sets Phone. It
        /// also registers only the renderers exported with ExportRenderer.
        /// </summary>
        public static void Init(Context activity, Android.OS.Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = AndroidPlatform.Services;
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        private class SystemResourcesProvider : ISystemResourcesProvider
        {
            /// <summary>
            /// System resources come back empty, unlike Xamarin.Forms on Android, which fills them
            /// with the platform's styles.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer
    {
        void SetElement(VisualElement element);
        object NativeView { get; }
    }

    public abstract class ViewRenderer<TView, TNativeView> : IVisualElementRenderer where TView : View where TNativeView : class
    {
        public Context Context { get; } = Forms.Context;
        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }
        public object NativeView => Control;

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = (TView)element;
            OnElementChanged(new ElementChangedEventArgs<TView>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
        }
    }

    public class FormsAppCompatActivity : Activity
    {
        public void LoadApplication(Application application)
        {
            AndroidPlatform.Load(application);
        }

        public override void OnBackPressed()
        {
            if (!AndroidPlatform.SendBackButtonPressed())
            {
                Finish();
            }
        }
    }

    /// <summary>
    /// The main thread's loop: work posted to it runs in order on the thread that pumps it.
    /// </summary>
    public class MainLooper : SynchronizationContext
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private int operations;

        public Thread Thread { get; } = Thread.CurrentThread;

        /// <summary>Async operations started on this thread that have not finished yet.</summary>
        public int Operations => operations;

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

        public override void OperationStarted() => Interlocked.Increment(ref operations);
        public override void OperationCompleted() => Interlocked.Decrement(ref operations);
        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs the work posted so far and what it posts in turn, without waiting for more.</summary>
        public void RunPosted()
        {
            while (queue.TryTake(out var work))
            {
                work();
            }
        }

        /// <summary>
        /// Runs posted work until none is left and every async operation is done or waits on an alert
        /// (at most the given time).
        /// </summary>
        public void RunUntilIdle(TimeSpan limit)
        {
            var deadline = DateTime.UtcNow + limit;
            while (DateTime.UtcNow < deadline)
            {
                if (queue.TryTake(out var work, 20))
                {
                    work();
                }
                else if (Operations <= AndroidPlatform.Alerts.Count)
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// The platform's state, read and driven by the device stand-in.
    /// </summary>
    public static class AndroidPlatform
    {
        private static readonly List<(TimeSpan Due, TimeSpan Interval, Func<bool> Callback)> Timers = new List<(TimeSpan, TimeSpan, Func<bool>)>();
        private static readonly Dictionary<VisualElement, IVisualElementRenderer> Renderers = new Dictionary<VisualElement, IVisualElementRenderer>();
        private static readonly PropertyInfo IsPlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        private static readonly ModalNavigation Navigation = new ModalNavigation();

        public static MainLooper Looper { get; private set; }
        public static IPlatformServices Services { get; } = new PlatformServices();
        public static List<AlertArguments> Alerts { get; } = new List<AlertArguments>();
        public static List<Uri> OpenedUris { get; } = new List<Uri>();

        /// <summary>The device's clock since start; timers fire when the device moves it.</summary>
        public static TimeSpan Clock { get; private set; }

        public static Page TopPage => Navigation.ModalStack.LastOrDefault() ?? Application.Current?.MainPage;

        /// <summary>Makes the calling thread the main thread, as the device does before it launches the app.</summary>
        public static void StartMainThread()
        {
            Looper = new MainLooper();
            SynchronizationContext.SetSynchronizationContext(Looper);
        }

        internal static void Load(Application application)
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(Alerts, Page.AlertSignalName, (page, arguments) => Alerts.Add(arguments));
            application.NavigationProxy.Inner = Navigation;
            Show(application.MainPage);
            application.SendStart();
        }

        internal static bool SendBackButtonPressed()
        {
            if (TopPage == null || TopPage.SendBackButtonPressed())
            {
                return true;
            }
            if (Navigation.ModalStack.Count > 0)
            {
                Application.Current.MainPage.Navigation.PopModalAsync();
                return true;
            }
            return false;
        }

        /// <summary>Creates the exported renderer of each view on the page that has none yet, as Android does.</summary>
        public static void Render(Page page)
        {
            // Renderers are created only when Render runs, on Show and before each screen print,
            // not as views are added to the page.
            foreach (var element in new Element[] { page }.Concat(page.Descendants()).OfType<VisualElement>())
            {
                IsPlatformEnabled.SetValue(element, true);
                var rendererType = Internals.Registrar.Registered.GetHandlerType(element.GetType());
                if (rendererType != null && !Renderers.ContainsKey(element))
                {
                    var renderer = (IVisualElementRenderer)Activator.CreateInstance(rendererType);
                    Renderers[element] = renderer;
                    renderer.SetElement(element);
                }
            }
        }

        public static IVisualElementRenderer GetRenderer(VisualElement element)
        {
            return Renderers.TryGetValue(element, out var renderer) ? renderer : null;
        }

        /// <summary>Moves the device's clock on, running each timer that falls due on the way.</summary>
        public static void AdvanceClock(TimeSpan span)
        {
            var end = Clock + span;
            while (true)
            {
                var due = Timers.Where(timer => timer.Due <= end).OrderBy(timer => timer.Due).FirstOrDefault();
                if (due.Callback == null)
                {
                    break;
                }
                Timers.Remove(due);
                Clock = due.Due;
                if (due.Callback())
                {
                    Timers.Add((Clock + due.Interval, due.Interval, due.Callback));
                }
                Looper.RunUntilIdle(TimeSpan.FromSeconds(10));
            }
            Clock = end;
        }

        private static void Show(Page page)
        {
            Render(page);
            page.SendAppearing();
        }

        private class ModalNavigation : INavigation
        {
            private readonly List<Page> modals = new List<Page>();

            public IReadOnlyList<Page> ModalStack => modals;
            public IReadOnlyList<Page> NavigationStack => new Page[0];

            public Task PushModalAsync(Page page) => PushModalAsync(page, true);

            public Task PushModalAsync(Page page, bool animated)
            {
                // Push and pop finish at once and ignore animated, so no transition is shown.
                TopPage?.SendDisappearing();
                modals.Add(page);
                Show(page);
                return Task.CompletedTask;
            }

            public Task<Page> PopModalAsync() => PopModalAsync(true);

            public Task<Page> PopModalAsync(bool animated)
            {
                var page = modals.Last();
                modals.Remove(page);
                page.SendDisappearing();
                TopPage?.SendAppearing();
                return Task.FromResult(page);
            }

            public void InsertPageBefore(Page page, Page before) => throw new NotSupportedException();
            public Task<Page> PopAsync() => throw new NotSupportedException();
            public Task<Page> PopAsync(bool animated) => throw new NotSupportedException();
            public Task PopToRootAsync() => throw new NotSupportedException();
            public Task PopToRootAsync(bool animated) => throw new NotSupportedException();
            public Task PushAsync(Page page) => throw new NotSupportedException();
            public Task PushAsync(Page page, bool animated) => throw new NotSupportedException();
            public void RemovePage(Page page) => throw new NotSupportedException();
        }

        private class PlatformServices : IPlatformServices
        {
            private static readonly HttpClient Http = new HttpClient();

            public bool IsInvokeRequired => Thread.CurrentThread != Looper.Thread;
            public string RuntimePlatform => Device.Android;
            /// <summary>
            /// Always Light, whatever theme the device is set to.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => Looper.Post(state => action(), null);
            /// <summary>
            /// The ticker's EnableTimer does nothing, so Forms animations never get a frame here.
            /// </summary>
            public Ticker CreateTicker() => new NoTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            /// <summary>
            /// Every named size is 14, unlike Xamarin.Forms on Android, which gives each NamedSize
            /// its own value.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            /// <summary>
            /// Any color name gives Color.Default.
            /// </summary>
            public Color GetNamedColor(string name) => Color.Default;
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Http.GetStreamAsync(uri, cancellationToken);
            public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();
            public void OpenUriAction(Uri uri) => OpenedUris.Add(uri);
            public void StartTimer(TimeSpan interval, Func<bool> callback) => Timers.Add((Clock + interval, interval, callback));
            /// <summary>
            /// Ends this whole program at once.
            /// </summary>
            public void QuitApplication() => Environment.Exit(0);
            /// <summary>
            /// Every view measures 40 by 20, whatever its content or the constraints given.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(40, 20));
        }

        /// <summary>The app's private files, in a folder under the user's local application data.</summary>
        private class AppStorage : IIsolatedStorageFile
        {
            /// <summary>
            /// Files go to one folder under the user's local application data rather than a per-app
            /// sandbox.
            /// </summary>
            private static readonly string Root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "AppStorage");

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Path.Combine(Root, path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Path.Combine(Root, path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Path.Combine(Root, path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Path.Combine(Root, path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Path.Combine(Root, path), mode, access, share));
        }

        private class NoTicker : Ticker
        {
            protected override void DisableTimer()
            {
            }

            protected override void EnableTimer()
            {
            }
        }
    }
}
