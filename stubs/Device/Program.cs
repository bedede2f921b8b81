// Stand-in for the Android device: it launches the app's MainLauncher activity, then reads one gesture a
// line from standard input and after each prints what the screen shows.
// Gestures: tap X (a visible text, an image file name or an x:Name), pick V, drag N TEXT (move the row
// TEXT to the Nth place), tab TITLE, back, answer TEXT (an alert's button), network off | network on,
// wait S (lets posted work, answers from the network and timers run S seconds on the device's clock).
// After any other gesture the screen is printed once the work it posted has run. The device is set to en-US.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Gms.Ads;
using Android.Net;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Helpers;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

public static class Program
{
    private static readonly TimeSpan Settle = TimeSpan.FromSeconds(15);

    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        AndroidPlatform.StartMainThread();
        var launcher = Assembly.Load("ChooseMyPhone.Droid").GetTypes()
            .First(type => type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        Activity.Start(launcher);
        AndroidPlatform.Looper.RunUntilIdle(Settle);
        PrintScreen();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            try
            {
                Gesture(line.Trim());
            }
            catch (NotOnScreen e)
            {
                Console.WriteLine("device: " + e.Message);
            }
            AndroidPlatform.Looper.RunPosted();
            PrintScreen();
        }
    }

    private static void Gesture(string line)
    {
        var verb = line.Split(' ')[0];
        var rest = line.Substring(verb.Length).Trim();
        var page = AndroidPlatform.TopPage;
        switch (verb)
        {
            case "tap":
                Tap(rest);
                break;
            case "pick":
                // The picker's selection is set directly rather than by scrolling its wheel, so
                // any value can be given, even one not in its items.
                var picker = Visible(page).OfType<SfPicker>().FirstOrDefault() ?? throw new NotOnScreen("no picker on the screen");
                picker.SelectedItem = rest;
                break;
            case "drag":
                var place = int.Parse(rest.Split(' ')[0]);
                var text = rest.Substring(rest.IndexOf(' ') + 1);
                var row = Visible(page).OfType<Label>().FirstOrDefault(label => label.Text == text && label.BindingContext != null)
                    ?? throw new NotOnScreen("no row " + text);
                var list = Visible(page).OfType<SfListView>().First();
                list.Drag(row.BindingContext, place);
                break;
            case "tab":
                var tabs = (TabbedPage)page;
                tabs.CurrentPage = tabs.Children.First(child => child.Title == rest);
                break;
            case "back":
                Activity.BackStack.Last().OnBackPressed();
                break;
            case "answer":
                var alert = AndroidPlatform.Alerts.FirstOrDefault() ?? throw new NotOnScreen("no alert open");
                if (rest != alert.Accept && rest != alert.Cancel)
                {
                    throw new NotOnScreen("the alert has no button " + rest);
                }
                AndroidPlatform.Alerts.Remove(alert);
                alert.SetResult(rest == alert.Accept);
                break;
            case "network":
                ConnectivityManager.NetworkOn = rest == "on";
                break;
            case "wait":
                AndroidPlatform.Looper.RunUntilIdle(Settle);
                // Posted work runs until idle before the clock moves, and the clock then jumps
                // from timer to timer instead of passing in real time.
                AndroidPlatform.AdvanceClock(TimeSpan.FromSeconds(double.Parse(rest, CultureInfo.InvariantCulture)));
                break;
            default:
                throw new NotOnScreen("unknown gesture " + verb);
        }
    }

    private static void Tap(string target)
    {
        var page = AndroidPlatform.TopPage;
        // A tap finds its target by x:Name, text or image name rather than by a screen position.
        // Any element that is not hidden can be hit, wherever it lies on the page.
        var element = page.FindByName(target) as View ?? Visible(page).OfType<View>().FirstOrDefault(view =>
            (view as Label)?.Text == target || (view as Button)?.Text == target || ImageName(view as Image) == target)
            ?? throw new NotOnScreen("nothing to tap named " + target);
        if (element is Button button)
        {
            // A Button gets Clicked straight away, without the Pressed and Released steps that a
            // real touch would send first.
            button.SendClicked();
            return;
        }
        for (Element view = element; view != null; view = view.Parent)
        {
            var tap = (view as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            if (tap != null)
            {
                tap.SendTapped((View)view);
                return;
            }
        }
    }

    /// <summary>The elements that show: the top page's tree, less what is hidden, and for tabs the current one.</summary>
    private static System.Collections.Generic.IEnumerable<Element> Visible(Element element)
    {
        if (element is VisualElement visual && !visual.IsVisible)
        {
            yield break;
        }
        yield return element;
        foreach (var child in Children(element))
        {
            foreach (var descendant in Visible(child))
            {
                yield return descendant;
            }
        }
    }

    private static string ImageName(Image image)
    {
        switch (image?.Source)
        {
            case FileImageSource file:
                return file.File;
            case UriImageSource uri:
                return uri.Uri.ToString();
            case StreamImageSource stream:
                // An embedded image: its resource name is what the stream was made from.
                return CapturedName(stream.Stream);
            default:
                return null;
        }
    }

    private static System.Collections.Generic.IEnumerable<Element> Children(Element element)
    {
        return (element is TabbedPage tabs ? new Element[] { tabs.CurrentPage } : ((IElementController)element).LogicalChildren.ToArray()).Where(child => child != null);
    }

    private static void Print(Element element)
    {
        if (element is VisualElement visual && !visual.IsVisible)
        {
            return;
        }
        switch (element)
        {
            case Label label:
                if (!string.IsNullOrEmpty(label.Text))
                {
                    Console.WriteLine("label: " + label.Text);
                }
                return;
            case Button button:
                Console.WriteLine("button: " + button.Text);
                return;
            case Image image:
                if (ImageName(image) != null)
                {
                    Console.WriteLine("image: " + ImageName(image));
                }
                return;
            case SfListView list:
                foreach (var row in Children(list.GetVisualContainer()).OfType<Grid>())
                {
                    Console.WriteLine("row: " + string.Join(" ", Visible(row).Select(item => item is Image image ? "(" + ImageName(image) + ")" : (item as Label)?.Text).Where(text => text != null)));
                }
                return;
            case SfPicker picker:
                Console.WriteLine("picker: " + picker.HeaderText + " / " + picker.ColumnHeaderText);
                Console.WriteLine("entries: " + string.Join(" ", picker.Items.Select(item => Equals(item, picker.SelectedItem) ? "[" + item + "]" : item.ToString())));
                return;
            case SfBusyIndicator busy:
                Console.WriteLine("busy indicator: " + busy.AnimationType);
                return;
            // A banner is printed only once LoadAd has recorded a request, since the stub AdView
            // never fetches an ad.
            case VisualElement view when AndroidPlatform.GetRenderer(view)?.NativeView is AdView ad && ad.LoadedRequest != null:
                Console.WriteLine("ad banner: " + ad.AdSize.Name + " " + ad.AdUnitId);
                return;
        }
        foreach (var child in Children(element))
        {
            Print(child);
        }
    }

    private static string CapturedName(Delegate method)
    {
        var fields = method?.Target?.GetType().GetFields().Select(field => field.GetValue(method.Target)).ToArray() ?? new object[0];
        return fields.OfType<string>().FirstOrDefault() ?? fields.OfType<Delegate>().Select(CapturedName).FirstOrDefault(name => name != null);
    }

    private static void PrintScreen()
    {
        var page = AndroidPlatform.TopPage;
        AndroidPlatform.Render(page);
        Console.WriteLine("== " + page.GetType().Name);
        if (page is TabbedPage tabs)
        {
            Console.WriteLine("tabs: " + string.Join(" | ", tabs.Children.Select(child => child == tabs.CurrentPage ? "[" + child.Title + "]" : child.Title)));
        }
        Print(page);
        foreach (var alert in AndroidPlatform.Alerts.Take(1))
        {
            Console.WriteLine("alert: " + alert.Message + " [" + string.Join("] [", new[] { alert.Accept, alert.Cancel }.Where(text => text != null)) + "]");
        }
        foreach (var uri in AndroidPlatform.OpenedUris)
        {
            Console.WriteLine("opened: " + uri.OriginalString);
        }
        AndroidPlatform.OpenedUris.Clear();
        Console.WriteLine();
    }
}

/// <summary>A gesture that has nothing on the screen to act on.</summary>
public class NotOnScreen : Exception
{
    public NotOnScreen(string message) : base(message)
    {
    }
}
