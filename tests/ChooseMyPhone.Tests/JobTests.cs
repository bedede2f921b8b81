/*
 * Each test sends a script of gestures through Phone.Run and checks the screens the device printed
 * back. Screen(n) is the text printed after the nth gesture and begins with that gesture echoed,
 * then "== PageName"; Screen(0) is the first screen, before any gesture. Runs that pass
 * TestCatalog are served Catalog.json and the others Mobile.json, so phone names and tab counts
 * depend on which catalog a run uses. Runs given the same home directory share stored settings,
 * and the rating tests rely on that.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace ChooseMyPhone.Tests
{
    /// <summary>One test a job, each started from the MainLauncher activity.</summary>
    public class JobTests
    {
        /// <summary>
        /// Taps Personal and accepts both default prices, which leaves the run on the Features
        /// screen as Screen(3); tests add their own gestures after it.
        /// </summary>
        private const string ToFeatures = "tap personal.png; tap btnStartingRangeOk; tap btnEndingRangeOk";

        [Fact]
        public void StartShowsTheStartScreen()
        {
            // An empty script still sends one blank line, and only Screen(0), printed before the
            // first prompt, is checked. The language toggle shows हिंदी, the language not in use.
            var start = Phone.Run("").Screen(0);
            Assert.StartsWith("== DeviceUse\nlabel: हिंदी\nlabel: What is your phone for?\nlabel: Personal\nimage: personal.png\nlabel: Business\nimage: business.png\n", start);
        }

        [Fact]
        public void LanguageSwitchesEveryScreenAndKeepsTheResults()
        {
            // Gestures 1 to 7 switch to Hindi and reach the results at Screen(7). Four backs
            // return to the start screen, and gesture 12 switches back, so Screen(12) is the
            // English start screen with the हिंदी toggle.
            var run = Phone.Run("tap हिंदी; tap personal.png; tap btnStartingRangeOk; tap btnEndingRangeOk; tap फ़ोटो खींचना; tap हो गया; wait 1; back; back; back; back; tap Eng");
            Assert.Contains("label: Eng\nlabel: आपका फ़ोन किस लिए है?\nlabel: व्यक्तिगत", run.Screen(1));
            Assert.Contains("picker: न्यूनतम मूल्य / सीमा चुनें", run.Screen(2));
            Assert.Contains("button: सुविधाएँ चुनें", run.Screen(3));
            Assert.Contains("label: आपके लिए क्या ज़रूरी है?", run.Screen(4));
            Assert.Contains("(ChooseMyPhone.Icons.Checked.png) फ़ोटो खींचना", run.Screen(5));
            Assert.Contains("label: आपके लिए सबसे अच्छे फ़ोन खोजे जा रहे हैं...", run.Screen(6));
            Assert.Contains("tabs: [सबसे अनुशंसित] | विनिर्देश पूरे करता है\n", run.Screen(7));
            Assert.Contains("label: हिंदी\nlabel: What is your phone for?", run.Screen(12));
            // The same choices made in English reach the results one gesture sooner, at Screen(6),
            // because there is no language tap. Their phone titles must equal the Hindi run's, so
            // switching language changes the labels but not the results.
            var english = Phone.Run(ToFeatures + "; tap Shoot pictures; tap Done; wait 1");
            Assert.Contains("tabs: [Most recommended] | Meets specification\n", english.Screen(6));
            Assert.Equal(Titles(english.Screen(6)), Titles(run.Screen(7)));
        }

        [Fact]
        public void UseOpensTheStartRangeAndOrdersByItsScore()
        {
            // Both runs make the same range and feature choices and differ only in the first tap.
            // Gesture 10 moves to the second tab, which shows Charlie for Personal and Alpha for
            // Business in Catalog.json.
            const string Choices = "; pick 20000; tap btnStartingRangeOk; pick 25000; tap btnEndingRangeOk; tap Shoot pictures; tap Long battery life; tap Done; wait 1; tap next.png";
            var personal = Phone.Run("tap personal.png" + Choices, Phone.TestCatalog);
            var business = Phone.Run("tap business.png" + Choices, Phone.TestCatalog);
            Assert.StartsWith("tap personal.png\n== RangeSelection\n", personal.Screen(1));
            Assert.StartsWith("tap business.png\n== RangeSelection\n", business.Screen(1));
            Assert.Contains("label: Charlie", personal.Screen(10));
            Assert.Contains("label: Alpha", business.Screen(10));
        }

        [Fact]
        public void StartRangeOffersFiveToFiftyThousandAndStoresThePick()
        {
            // Screen(1) is the start picker, 5000 to 50000 in steps of 1000 (46 entries), with
            // 8000 preselected. Accepting it offers end prices 9000 to 18000 with 12000
            // preselected at Screen(2), which is 1000, 4000 and 10000 above the start. Going back
            // and picking 20000 moves the end list to begin at 21000, with 24000 preselected, at
            // Screen(5).
            var run = Phone.Run("tap personal.png; tap btnStartingRangeOk; back; pick 20000; tap btnStartingRangeOk");
            Assert.Contains("entries: 5000 6000 7000 [8000] 9000 10000", run.Screen(1));
            Assert.Contains(" 49000 50000\n", run.Screen(1));
            Assert.Equal(46, run.Screen(1).Split("entries: ")[1].Split('\n')[0].Split(' ').Length);
            Assert.Contains("entries: 9000 10000 11000 [12000] 13000 14000 15000 16000 17000 18000\n", run.Screen(2));
            Assert.Contains("entries: 21000 22000 23000 [24000] 25000", run.Screen(5));
        }

        [Fact]
        public void EndRangeStoresThePickAndOpensTheFeatures()
        {
            // A start of 10000 gives end entries 11000 to 20000 at Screen(3). A 10000 to 15000
            // range gives two result tabs, and the titles on tab one (Screen(8)) and tab two
            // (Screen(9)), read together, are exactly Edge Low and then Edge High.
            var run = Phone.Run("tap personal.png; pick 10000; tap btnStartingRangeOk; pick 15000; tap btnEndingRangeOk; tap Shoot pictures; tap Done; wait 1; tap next.png", Phone.TestCatalog);
            Assert.Contains("entries: 11000 12000 13000 [14000] 15000 16000 17000 18000 19000 20000\n", run.Screen(3));
            Assert.StartsWith("tap btnEndingRangeOk\n== Features\n", run.Screen(5));
            Assert.Contains("tabs: [Most recommended] | Meets specification\n", run.Screen(8));
            Assert.Equal(new[] { "Edge Low", "Edge High" }, Titles(run.Screen(8)).Concat(Titles(run.Screen(9))));
        }

        [Fact]
        public void FeaturesTickDragAndDone()
        {
            // Gesture 4 taps Done with nothing ticked and 5 dismisses the alert. Gestures 6 to 8
            // tick Play games, tick Take selfies and untick Play games. Gesture 9 drags Take
            // selfies with index 1. Gestures 10 to 12 try Done offline and dismiss the alert, and
            // 13 and 14 tap Done again once online.
            var run = Phone.Run(ToFeatures + "; tap Done; answer Ok; tap Play games; tap Take selfies; tap Play games; drag 1 Take selfies; network off; tap Done; answer Ok; network on; tap Done");
            var rows = run.Screen(3);
            Assert.Contains("label: What matters to you?\nlabel: Tick the features you need and drag them into order.\n", rows);
            // Screen(3) lists all eight features unticked, each with a drag handle.
            foreach (var name in new[] { "Shoot pictures", "Large screen", "Take selfies", "Long battery life", "Fast processor", "Install many apps", "Play games", "Built-in storage" })
            {
                Assert.Contains("row: (ChooseMyPhone.Icons.Unchecked.png) " + name + " (DragIndicator.png)\n", rows);
            }
            Assert.Contains("alert: Please select at least one feature. [Ok]", run.Screen(4));
            Assert.StartsWith("answer Ok\n== Features\n", run.Screen(5));
            Assert.Contains("row: (ChooseMyPhone.Icons.Checked.png) Play games", run.Screen(6));
            Assert.Contains("row: (ChooseMyPhone.Icons.Unchecked.png) Play games", run.Screen(8));
            // After the drag, Take selfies is still ticked and sits directly above Shoot pictures.
            Assert.Contains("row: (ChooseMyPhone.Icons.Checked.png) Take selfies (DragIndicator.png)\nrow: (ChooseMyPhone.Icons.Unchecked.png) Shoot pictures", run.Screen(9));
            // Done with the network off raises the connection alert instead of loading. Once the
            // network is back, Done opens the results at Screen(14).
            Assert.Contains("alert: No internet connection. Please connect and try again. [Ok]", run.Screen(11));
            Assert.StartsWith("tap Done\n== MobileDetailsTabList\n", run.Screen(14));
        }

        [Fact]
        public void ResultsLoadThenShowTheTabsOrNoPhone()
        {
            // Screen(8), right after Done, is the loading screen with the Battery busy indicator.
            // The wait at gesture 9 brings the results, with three tabs, and the first shows Delta
            // at 21000.
            var run = Phone.Run("tap personal.png; pick 20000; tap btnStartingRangeOk; pick 25000; tap btnEndingRangeOk; tap Shoot pictures; tap Long battery life; tap Done; wait 1", Phone.TestCatalog);
            Assert.Contains("busy indicator: Battery\nlabel: Finding the best phones for you...\n", run.Screen(8));
            Assert.Contains("tabs: [Most recommended] | Meets specification | Better option\n", run.Screen(9));
            Assert.Contains("label: Delta\nlabel: ₹ 21000\nlabel: Delta description\n", run.Screen(9));
            // A 5000 to 6000 range finds no phone in Catalog.json. Screen(8) then shows the empty
            // message with no busy indicator, and Try again returns to the start screen.
            var none = Phone.Run("tap personal.png; pick 5000; tap btnStartingRangeOk; pick 6000; tap btnEndingRangeOk; tap Shoot pictures; tap Done; wait 1; tap Try again", Phone.TestCatalog);
            Assert.Contains("label: No phone found in this price range.\nbutton: Try again\n", none.Screen(8));
            Assert.DoesNotContain("busy indicator", none.Screen(8));
            Assert.StartsWith("tap Try again\n== DeviceUse\n", none.Screen(9));
        }

        [Fact]
        public void TabArrowsMoveBetweenTabsAndRefreshStartsAgain()
        {
            // With three tabs, next moves to tab two and then tab three, and the last tab has no
            // next arrow. Previous steps back twice, and refresh returns to the start screen.
            var three = Phone.Run("tap personal.png; pick 20000; tap btnStartingRangeOk; pick 25000; tap btnEndingRangeOk; tap Shoot pictures; tap Done; wait 1; tap next.png; tap next.png; tap previous.png; tap previous.png; tap refresh.png", Phone.TestCatalog);
            Assert.Contains("tabs: Most recommended | [Meets specification] | Better option\n", three.Screen(9));
            Assert.Contains("tabs: Most recommended | Meets specification | [Better option]\n", three.Screen(10));
            Assert.DoesNotContain("image: next.png", three.Screen(10));
            Assert.Contains("tabs: Most recommended | [Meets specification] | Better option\n", three.Screen(11));
            Assert.Contains("tabs: [Most recommended] | Meets specification | Better option\n", three.Screen(12));
            Assert.StartsWith("tap refresh.png\n== DeviceUse\n", three.Screen(13));
            // With two tabs, the first still shows next and the second does not; with a single tab
            // (10000 to 11000) no next arrow appears at all.
            var two = Phone.Run("tap personal.png; pick 10000; tap btnStartingRangeOk; pick 15000; tap btnEndingRangeOk; tap Shoot pictures; tap Done; wait 1; tap next.png", Phone.TestCatalog);
            Assert.Contains("image: next.png", two.Screen(8));
            Assert.DoesNotContain("image: next.png", two.Screen(9));
            var one = Phone.Run("tap personal.png; pick 10000; tap btnStartingRangeOk; pick 11000; tap btnEndingRangeOk; tap Shoot pictures; tap Done; wait 1", Phone.TestCatalog);
            Assert.Contains("tabs: [Most recommended]\n", one.Screen(8));
            Assert.DoesNotContain("image: next.png", one.Screen(8));
        }

        [Fact]
        public void StoreButtonsOpenThePhonesLinks()
        {
            // Uses Mobile.json. Screen(7) and Screen(8) show each store button opening a link for
            // the first phone. The second tab's phone, Aurora A2, offers only one of the two store
            // buttons.
            var run = Phone.Run(ToFeatures + "; tap Shoot pictures; tap Done; wait 1; tap Buy on Flipkart; tap Buy on Amazon; tap next.png");
            Assert.Contains("opened: https://www.flipkart.com/nimbus-n5-3gb\n", run.Screen(7));
            Assert.Contains("opened: https://www.amazon.in/nimbus-n5-3gb\n", run.Screen(8));
            Assert.Contains("label: Aurora A2", run.Screen(9));
            Assert.Contains("button: Buy on Amazon", run.Screen(9));
            Assert.DoesNotContain("Flipkart", run.Screen(9));
        }

        [Fact]
        public void RatingAsksAfterFortySecondsUntilRated()
        {
            // These three runs share one home, so whatever an answer stores carries over to the
            // next run. 39 seconds on the results brings no alert, and one more second brings it
            // (Screen(7)). After Remind me later, the next run asks again, and answering Rate now
            // opens the store page.
            var home = Phone.NewHome();
            var later = Phone.Run(ToFeatures + "; tap Shoot pictures; tap Done; wait 39; wait 1; answer Remind me later", home: home);
            Assert.DoesNotContain("alert:", later.Screen(6));
            Assert.Contains("alert: Enjoying the app? Please rate us on the Play Store. [Rate now] [Remind me later]", later.Screen(7));
            var rate = Phone.Run(ToFeatures + "; tap Shoot pictures; tap Done; wait 40; answer Rate now", home: home);
            Assert.Contains("opened: market://details?id=com.lorridor.ChooseMyPhone\n", rate.Screen(7));
            // After Rate now was answered, a run in the same home gets no alert after 40 seconds.
            var rated = Phone.Run(ToFeatures + "; tap Shoot pictures; tap Done; wait 40", home: home);
            Assert.DoesNotContain("alert:", rated.Screen(6));
            // A fresh home that leaves the results with back and then waits 40 seconds gets no
            // alert.
            var away = Phone.Run(ToFeatures + "; tap Shoot pictures; tap Done; back; wait 40");
            Assert.DoesNotContain("alert:", away.Screen(7));
        }

        [Fact]
        public void RatingAsksAgainAfterTheStoredDate()
        {
            var home = Phone.NewHome();
            // Writes the settings file in the CrossSettings stub's format (key, tab, value) at
            // home/Plugin.Settings/settings.txt, where the stub looks once Phone points
            // XDG_DATA_HOME at the home. With this rating_key value the app still asks at 40
            // seconds, and in Hindi because the run switched language.
            Directory.CreateDirectory(Path.Combine(home, "Plugin.Settings"));
            File.WriteAllText(Path.Combine(home, "Plugin.Settings", "settings.txt"), "rating_key\t01/13/2026 00:00:00\n");
            var run = Phone.Run("tap हिंदी; " + ToFeatures + "; tap फ़ोटो खींचना; tap हो गया; wait 40", home: home);
            Assert.Contains("alert: ऐप पसंद आया? कृपया Play Store पर रेटिंग दें। [अभी रेटिंग दें] [बाद में याद दिलाएँ]", run.Screen(7));
        }

        [Fact]
        public void BackAsksBeforeClosingAndElsewhereGoesBack()
        {
            // Back on the start screen asks to close, and No keeps the app open. Back from the
            // start range goes to the start screen without asking. The same question in Hindi,
            // answered नहीं, keeps the Hindi start screen, whose toggle reads Eng.
            var stay = Phone.Run("back; answer No; tap personal.png; back; tap हिंदी; back; answer नहीं");
            Assert.Contains("alert: Do you want to close the app? [Yes] [No]", stay.Screen(1));
            Assert.StartsWith("answer No\n== DeviceUse\n", stay.Screen(2));
            Assert.DoesNotContain("alert:", stay.Screen(2));
            Assert.StartsWith("back\n== DeviceUse\n", stay.Screen(4));
            Assert.StartsWith("answer नहीं\n== DeviceUse\nlabel: Eng\n", stay.Screen(7));
            // Answering Yes ends the process: the output ends with the kill line, the later tap is
            // never shown, and the exit code is 0.
            var close = Phone.Run("back; answer Yes; tap personal.png");
            Assert.EndsWith("answer Yes\nprocess killed\n", close.Output);
            Assert.Equal(0, close.ExitCode);
        }

        [Fact]
        public void AdBannerOnTheChoiceScreens()
        {
            // Screens 0 to 2 (the start screen and both range pickers) carry the banner; the
            // Features screen at Screen(3) does not.
            var run = Phone.Run("tap personal.png; tap btnStartingRangeOk; tap btnEndingRangeOk");
            for (var screen = 0; screen < 3; screen++)
            {
                Assert.Contains("ad banner: BANNER YOUR_ADMOB_BANNER_AD_UNIT_ID\n", run.Screen(screen));
            }
            Assert.DoesNotContain("ad banner", run.Screen(3));
        }

        internal static string[] Titles(string screen)
        {
            // Takes each label line that is directly followed by a price label as a phone title,
            // so "label: Delta\nlabel: ₹ 21000" gives Delta. Titles come back in screen order, so
            // equality checks on them also compare order.
            return System.Text.RegularExpressions.Regex.Matches(screen, "label: (.*)\nlabel: ₹").Select(match => match.Groups[1].Value).ToArray();
        }
    }
}
