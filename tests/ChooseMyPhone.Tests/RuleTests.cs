/*
 * Checks the app's selection rules against a test catalog by replaying scripted gestures with
 * Phone.Run and reading the titles off numbered screens. It also checks that the end-price bands
 * follow the chosen start price and that ticking or dragging a feature leaves the shared
 * Common.AppContext.ListViewData in step with the visible list.
 */
using System.Linq;
using ChooseMyPhone.Models;
using ChooseMyPhone.SfListView;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace ChooseMyPhone.Tests
{
    /// <summary>The rules the jobs rest on, against a catalog whose answers are worked out by hand.</summary>
    public class RuleTests
    {
        [Fact]
        public void EachFeatureScoresItsOwnField()
        {
            var expected = new[]
            {
                ("Shoot pictures", "Camera Phone"), ("Take selfies", "Selfie Phone"), ("Large screen", "Screen Phone"),
                ("Long battery life", "Battery Phone"), ("Install many apps", "Ram Phone"), ("Play games", "Gaming Phone"),
                ("Fast processor", "Speed Phone"), ("Built-in storage", "Gaming Phone"),
            };
            // Each round taps the feature, confirms, waits, goes back and taps it again; the
            // second tap unticks it, so every results screen reflects one feature alone.
            var gestures = "tap personal.png; pick 30000; tap btnStartingRangeOk; pick 40000; tap btnEndingRangeOk"
                + string.Concat(expected.Select(pair => "; tap " + pair.Item1 + "; tap Done; wait 1; back; tap " + pair.Item1));
            var run = Phone.Run(gestures, Phone.TestCatalog);
            for (var i = 0; i < expected.Length; i++)
            {
                // The five opening gestures plus the first round's tap, Done and wait put the
                // first result on screen 8; each further round adds five gestures, so feature i
                // lands on 8 + 5 * i.
                Assert.Equal(expected[i].Item2, JobTests.Titles(run.Screen(8 + 5 * i)).Single());
            }
        }

        [Fact]
        public void AVariantNextToItsTwinIsDropped()
        {
            var run = Phone.Run("tap personal.png; pick 42000; tap btnStartingRangeOk; pick 50000; tap btnEndingRangeOk; tap Shoot pictures; tap Done; wait 1; tap next.png; tap next.png", Phone.TestCatalog);
            // On screen 8 the Most recommended tab is the selected one, and the two taps on
            // next.png bring up screens 9 and 10.
            Assert.Contains("tabs: [Most recommended] | Meets specification | Better option\n", run.Screen(8));
            Assert.Equal(new[] { "Nova 8GB", "Plain", "Solo" }, new[] { 8, 9, 10 }.SelectMany(screen => JobTests.Titles(run.Screen(screen))));
        }

        [Fact]
        public void EndRangeBandsWidenWithTheStart()
        {
            foreach (var (start, last) in new[] { (null, 15000), ("15000", 25000), ("16000", 31000), ("25000", 40000), ("26000", 46000), ("35000", 55000), ("36000", 85000), ("50000", 99000) })
            {
                Common.AppContext.StartRange = start;
                // A null start counts as 5000, so the band opens at 6000; for start "15000" it
                // runs from 16000 to 25000, giving (25000 - 16000) / 1000 + 1 = 10 values.
                var first = int.Parse(start ?? "5000") + 1000;
                var range = new EndRange().EndingRange;
                Assert.Equal(Enumerable.Range(0, (last - first) / 1000 + 1).Select(i => (first + 1000 * i).ToString()), range);
                // Building EndRange also sets the shared end price to the band's lowest value.
                Assert.Equal(first.ToString(), Common.AppContext.EndRange);
            }
        }

        [Fact]
        public void TickAndDragKeepTheSharedFeatureListInStep()
        {
            // Forms and the localizer must be registered before the Features page can be built.
            AndroidPlatform.StartMainThread();
            Forms.Init(Android.App.Application.Context, null);
            DependencyService.Register<Interface.ILocalize, Droid.Dependency.Localize>();
            var list = new Features().FindByName<Syncfusion.ListView.XForms.SfListView>("featuresList");
            var selfie = list.DisplayItems.OfType<ToDoItem>().Single(item => item.Name == "Take selfies");
            var index = Common.AppContext.ListViewData.FindIndex(item => item.Name == "Take selfies");
            var tick = ((ListViewToDoViewModel)list.BindingContext).MarkDoneCommand;
            tick.Execute(selfie);
            // Ticking keeps the same item object at the same index in the shared list.
            Assert.Same(selfie, Common.AppContext.ListViewData[index]);
            Assert.True(selfie.IsDone);
            tick.Execute(selfie);
            Assert.Equal(index, Common.AppContext.ListViewData.IndexOf(selfie));
            Assert.False(selfie.IsDone);
            var screen = list.DisplayItems.OfType<ToDoItem>().Single(item => item.Name == "Large screen");
            list.Drag(screen, 1);
            Assert.Same(screen, list.DisplayItems.OfType<ToDoItem>().First());
            Assert.Same(screen, Common.AppContext.ListViewData[0]);
            // A target index past the end of the list still leaves the item first in both lists.
            list.Drag(screen, 20);
            Assert.Same(screen, list.DisplayItems.OfType<ToDoItem>().First());
            Assert.Same(screen, Common.AppContext.ListViewData[0]);
        }
    }
}
