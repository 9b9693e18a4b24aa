/*
 * Two checks on the GUI layer. The first opens an error dialog with CloseOthers while the
 * preloader is up, and confirms that the preloader stays chained behind it. It also confirms that
 * a dialog that cannot be shown returns null without disturbing the chain. The second checks that
 * the alpha texture a custom texture puts on its draw call's material comes back after that
 * material is replaced and rebuilt.
 */
using ClientLogic;
using GameGUI;
using GameGUI.Dialogs;
using UnityEngine;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The dialogs' chain and a texture's alpha on its draw call.
    /// </summary>
    public class GuiTests
    {
        [Fact]
        public void ADialogClosingOthersKeepsOneThatRefusesAndADialogWithNoPrefabIsNull()
        {
            Game.Home();
            var dialogs = Locator.GUI.Dialogs;
            Locator.GUI.ShowPreloader();
            var preloader = Locator.GUI.Preloader;
            // Even with CloseOthers, the preloader is expected to remain, linked as the new
            // dialog's Next rather than closed.
            var error = dialogs.ShowDialogSync<DialogError>(null, DialogsManager.ShowMethod.CloseOthers);
            Assert.Same(preloader, error.Next);
            // The failed show must return null and leave the error dialog as Current.
            Assert.Null(dialogs.ShowDialogSync<DialogTopRating>());
            Assert.Same(error, dialogs.Current);
            // Closing the error dialog hands Current back to the preloader it was chained to.
            error.Close();
            Assert.Same(preloader, dialogs.Current);
            // Hides the preloader this test showed at its start.
            Locator.GUI.HidePreloader();
        }

        [Fact]
        public void ATexturesAlphaIsPutAgainOnItsDrawCallsRebuiltMaterial()
        {
            Game.Reset();
            var texture = new GameObject("texture").AddComponent<UITextureCustom>();
            texture.TextureName = "GUI/Flag";
            // Assigning drawCall after TextureName is what is expected to put an _AlphaTex texture
            // on the draw call's dynamic material.
            var drawCall = new UIDrawCall { dynamicMaterial = new Material() };
            texture.drawCall = drawCall;
            Texture alpha = drawCall.dynamicMaterial.GetTexture("_AlphaTex");
            Assert.NotNull(alpha);
            // A fresh material has no alpha, so RebuildMaterial must put back the very same
            // texture instance, which Assert.Same checks.
            drawCall.dynamicMaterial = new Material();
            drawCall.RebuildMaterial();
            Assert.Same(alpha, drawCall.dynamicMaterial.GetTexture("_AlphaTex"));
            // Destroys the test's GameObject so it does not carry over into later tests.
            Object.Destroy(texture.gameObject);
        }
    }
}
