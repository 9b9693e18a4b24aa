/*
 * Drives the game the way a player would, through the Game helper's taps, text input and frame
 * runs, and checks the results in the static Locator state and in the test server's batch count.
 * Home and Error share the system dialog stack: Home empties it, so Error only sees a dialog the
 * current test caused. The sync tests read Game.Server.Batches before a ForceSend and expect
 * exactly one more afterwards. The offline case first sends to a port where no server is expected,
 * then checks the changes file left on disk and that those changes go out after a restart.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using ClientLogic;
using GameGUI.Dialogs;
using GameGUI.Dialogs.InAppPurchases;
using UnityEngine;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// Renaming the player, buying gems, a failed sync on screen, the labels of the screens, the
    /// tutorial steps and the cheats.
    /// </summary>
    public class AccountStoreAndSyncTests
    {
        /// <summary>
        /// Only sets the input's value; nothing is submitted until the test taps okButton.
        /// </summary>
        static void Type(Component dialog, string path, string text)
        {
            Game.Child(dialog, path).GetComponent<UIInput>().value = text;
        }

        /// <summary>
        /// The home island, with no error dialog left over from another test.
        /// </summary>
        static BuildSceneManager Home()
        {
            var scene = Game.Home();
            Locator.GUI.SystemDialogs.CloseAll();
            return scene;
        }

        static DialogError Error()
        {
            // The `as` cast gives null both when no system dialog is open and when the open one is
            // not a DialogError, so a null here means no error is shown.
            return Locator.GUI.SystemDialogs.Current as DialogError;
        }

        [Fact]
        public void TheRenameDialogStripsTheNameAndRefusesAnEmptyOne()
        {
            Home();
            var hud = Locator.GUI.HUD.Current;
            Game.Tap(hud, "playerNameButton");
            var dialog = Game.Dialog<DialogPlayerName>();
            Assert.Equal("Tester", Game.Child(dialog, "nameInput").GetComponent<UIInput>().value);

            // Every character of this input is expected to be stripped, leaving an empty name, so
            // the dialog stays open with its note and nothing changes.
            Type(dialog, "nameInput", " <'/>\n");
            Game.Tap(dialog, "okButton");
            Assert.Same(dialog, Game.Dialog<DialogPlayerName>());
            Assert.Equal("The name cannot be empty", Game.Text(dialog, "noteLabel"));
            Assert.Equal("Tester", Locator.Player.Name);
            // No queued batch shows that the refused name never reached the player model.
            Assert.False(Locator.Batches.HasChanges);
            Assert.Null(Error());

            // Traced from the expected result: the outer spaces, the double quotes and the
            // trailing "/>" are dropped, leaving "Sir Bob".
            Type(dialog, "nameInput", " Sir \"Bob\"/>");
            Game.Tap(dialog, "okButton");
            Assert.Null(Game.Dialog<DialogPlayerName>());
            Assert.Equal("Sir Bob", Locator.Player.Name);
            Assert.Equal("Sir Bob", Game.Text(hud, "playerName"));
            // An accepted rename must queue a change for the server.
            Assert.True(Locator.Batches.HasChanges);
        }

        [Fact]
        public void AGemPackGoesToTheServerWhichLeavesItUnpaidAndNothingIsCredited()
        {
            Home();
            int hard = Game.Res("Hard");
            // Read before the tap so that the batch for the purchase can be counted at the end.
            int batches = Game.Server.Batches;
            Game.Tap(Locator.GUI.HUD.Current, "hardCurrencyButton");
            var dialog = Game.Dialog<DialogInAppPurchases>();
            Assert.Equal("Gems 600", Game.Text(dialog, "itemsGrid/hard_large/label"));
            Game.Tap(dialog, "itemsGrid/hard_small");
            // RunUntil advances frames until the status label is filled in by the server's answer.
            Assert.True(Game.RunUntil(() => Game.Text(dialog, "statusLabel") != string.Empty));
            Assert.Equal("The store did not confirm the payment. Nothing was credited.", Game.Text(dialog, "statusLabel"));
            // The test server does not confirm the payment, so the gem count must be unchanged.
            Assert.Equal(hard, Game.Res("Hard"));
            Assert.Equal(batches + 1, Game.Server.Batches);
            Assert.Null(Error());
        }

        [Fact]
        public void AFailedSendShowsTheErrorAndTheChangeIsSentAfterTheNextStart()
        {
            Home();
            // Game.FreePort gives a port where the test expects no server to listen, so the send
            // fails with no connection.
            Locator.Http.DefaultUri = "http://127.0.0.1:" + Game.FreePort() + "/";
            Game.Tap(Locator.GUI.HUD.Current, "playerNameButton");
            Type(Game.Dialog<DialogPlayerName>(), "nameInput", "Offline");
            Game.Tap(Game.Dialog<DialogPlayerName>(), "okButton");
            Locator.Batches.ForceSend();
            Assert.True(Game.RunUntil(() => Error() != null));
            Assert.Equal("No connection to the server.\n", Game.Text(Error(), "messageLabel"));
            // The unsent changes must be kept in changes.bx so that a later start can send them.
            Assert.True(new FileInfo(Application.persistentDataPath + "/changes.bx").Length > 0);
            Locator.GUI.SystemDialogs.CloseAll();

            // The next start: the loading scene reads the changes kept on disk, and they go out.
            Locator.Http.DefaultUri = Game.Server.Url;
            Locator.Batches.Init();
            // Counted after the switch back to the working server, so the +1 checked below is only
            // the resent batch.
            int batches = Game.Server.Batches;
            Locator.ScenesSwitcher.SwitchScene(ScenesSwitcher.SCENES.Loading);
            // Waits for the build scene to become current and for the preloader to close.
            Assert.True(Game.RunUntil(() => Locator.ScenesSwitcher.CurrentScene is BuildSceneManager && Locator.GUI.Preloader == null));
            Assert.True(Locator.Batches.HasChanges);
            Locator.Batches.ForceSend();
            Assert.True(Game.RunUntil(() => !Locator.Batches.HasChanges));
            Assert.Equal(batches + 1, Game.Server.Batches);

            // A server that answers with an error code is shown too.
            Locator.Accounts.HybridId = "unknown";
            // Gives the batch something to send under the unknown id.
            Common.Commands.CompleteTutorial();
            Locator.Batches.ForceSend();
            Assert.True(Game.RunUntil(() => Error() != null));
            Assert.Equal("The server refused the last actions.\n", Game.Text(Error(), "messageLabel"));
        }

        /// <summary>
        /// Fails on any active label whose text matches "Key: ... not found", naming the screen and
        /// the text; inactive labels are not searched. Then both dialog stacks are closed so the
        /// next tap starts from the bare HUD.
        /// </summary>
        static void AssertNoMissingLabel(string where)
        {
            foreach (GameObject root in Engine.GetRootObjects())
                foreach (UILabel label in root.GetComponentsInChildren(typeof(UILabel), false))
                    Assert.False(Regex.IsMatch(label.text, "Key: .* not found"), where + ": " + label.text);
            Locator.GUI.Dialogs.CloseAll();
            Locator.GUI.SystemDialogs.CloseAll();
        }

        [Fact]
        public void NoScreenATapOnTheHomeIslandOpensMissesALabel()
        {
            Home();
            // Names are kept rather than the buttons, because each pass calls Home() again and
            // taps the button by name on the HUD that is current then.
            var buttons = new List<string>();
            foreach (UIButton button in Locator.GUI.HUD.Current.GetComponentsInChildren(typeof(UIButton), false))
                buttons.Add(button.name);
            AssertNoMissingLabel("home");
            foreach (string button in buttons)
            {
                Home();
                Game.Tap(Locator.GUI.HUD.Current, button);
                AssertNoMissingLabel(button);
            }

            // The ids are copied first; each building is looked up again after every Home() call.
            foreach (string id in new List<string>(Locator.Player.Island.Buildings.Keys))
            {
                var building = Home().MapItems.Buildings[id];
                Game.Touch(building.Position);
                var items = new List<string>();
                // After the touch, the building's first child holds one child per tooltip item;
                // their names are read before the labels are checked.
                for (int i = 0; i < building.transform.GetChild(0).childCount; i++)
                    items.Add(building.transform.GetChild(0).GetChild(i).name);
                AssertNoMissingLabel(id);
                foreach (string item in items)
                {
                    building = Home().MapItems.Buildings[id];
                    Game.Touch(building.Position);
                    Game.TapTooltip(building, item);
                    AssertNoMissingLabel(id + " " + item);
                }
            }
        }

        [Fact]
        public void EveryLabelHasItsRussianText()
        {
            // Each line needs at least two commas: a first and a last field without commas, and a
            // non-empty middle that may contain commas. "a,b,c" and "a,b,c,d" pass; "a,b" fails.
            foreach (string line in File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Resources", "Settings", "Dictionary.csv")))
                Assert.Matches("^[^,]+,.+,[^,]+$", line);
        }

        [Fact]
        public void TutorialStepsAndCheatsChangeTheStateAndReachTheServerInABatch()
        {
            // Starts from a fresh player so that only these steps are queued.
            Game.Reset();
            Common.Commands.SkipToTutorialStep("Build");
            Common.Commands.CompleteTutorial();
            Assert.Equal(new[] { "Build", "Complete" }, Locator.Player.TutorialSteps);
            // A console cheat is run through its command name; it upgrades the Tank unit to level
            // 4.
            Game.Run("CONSOLE_CHEATS_COMMANDS", Game.Args("Action", "upgrade", "Type", "unit", "Target", "Tank", "Level", 4));
            Assert.Equal(4, Locator.Player.UnitsUpgradeLevel["Tank"]);
            Game.Run("CHEAT_RESET_PLAYER_STATE", null);

            // Taken after the cheats, so the +1 below means that all the queued changes went out
            // in one batch.
            int batches = Game.Server.Batches;
            Locator.Batches.ForceSend();
            Assert.True(Game.RunUntil(() => !Locator.Batches.HasChanges));
            Assert.Equal(batches + 1, Game.Server.Batches);
        }
    }
}
