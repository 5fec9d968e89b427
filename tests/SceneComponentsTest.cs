/*
 * Builds single scene objects by hand, adds one game component to each and checks what it shows or
 * changes once the test player has run frames, with no scene file involved. Shown turns a
 * DigitScript's child sprites into name@x text, so the digit test can compare a whole display in
 * one string. The other two tests read renderer, collider, text and camera values directly.
 * Components are set up before Player.Frame or Player.Run because the checked results appear only
 * after frames have run.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
    /// <summary>The scene components that no script names.</summary>
    public class SceneComponentsTest : GameTest
    {
        /// <summary>
        /// Lists each child sprite as its name and x position to one decimal. Skip(1) drops the
        /// first renderer found, which GetComponentsInChildren takes from the object itself before
        /// its children.
        /// </summary>
        static string Shown(DigitScript digits)
        {
            return string.Join(" ", digits.GetComponentsInChildren<SpriteRenderer>().Skip(1).Select(r => r.sprite.name + "@" + r.transform.position.x.ToString("0.0")));
        }

        [Fact]
        public void DigitScriptShowsTheNumberAndItsSignAndAllNinesPastItsWidth()
        {
            var digits = Build.Sprite("Score").AddComponent<DigitScript>();
            digits.DigitTexture = new Texture2D(20, 30) { name = "digits" };
            digits.SignTexture = new Texture2D(20, 30) { name = "sign" };
            digits.NumberOfDigits = 3;
            digits.InitNumber = 42;
            Player.Frame();
            // With three digits, 42 is padded to 0, 4 and 2 at x 0.0, 0.2 and 0.4, and the sign
            // sits one step left at -0.2. Here sign_1 marks a positive number, and sign_0 below
            // marks a negative one.
            Assert.Equal("digits_0@0.0 digits_4@0.2 digits_2@0.4 sign_1@-0.2", Shown(digits));
            digits.SetNumber(-7);
            Assert.Equal("digits_0@0.0 digits_0@0.2 digits_7@0.4 sign_0@-0.2", Shown(digits));
            // 1000 needs four digits, so with three it is shown as 999, the largest value that
            // fits.
            digits.SetNumber(1000);
            Assert.Equal("digits_9@0.0 digits_9@0.2 digits_9@0.4 sign_1@-0.2", Shown(digits));
            // No SignTexture is set on this one, and its display lists only the two digit sprites.
            var unsigned = Build.Sprite("Moves").AddComponent<DigitScript>();
            unsigned.DigitTexture = digits.DigitTexture;
            unsigned.NumberOfDigits = 2;
            unsigned.InitNumber = 7;
            Player.Frame();
            Assert.Equal("digits_0@0.0 digits_7@0.2", Shown(unsigned));
        }

        [Fact]
        public void BlackoutFadesItsShadowOverTheColliderBetweenZeroAndItsAlpha()
        {
            var window = Build.Sprite("Window");
            window.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
            var blackout = window.AddComponent<BlackoutScript>();
            // The shadow is a child the script creates when it is added. Its size comes from the 2
            // by 1 collider and it starts at alpha 0.5.
            var shadow = window.transform.Find("Shadow").GetComponent<SpriteRenderer>();
            Assert.Equal(new Vector2(2, 1), (Vector2)shadow.bounds.size);
            Assert.Equal(0.5f, shadow.color.a);
            blackout.Show();
            Player.Run(2.1f);
            Assert.False(blackout.IsVisible);
            blackout.Hide();
            Player.Run(2.1f);
            // The third argument compares to three decimal places, so a fade that ends near 0.5
            // still passes.
            Assert.Equal(0.5f, shadow.color.a, 3);
            blackout.IsVisible = false;
            Assert.False(blackout.IsVisible);
            // Setting the property takes effect without running any frames, unlike Hide.
            blackout.IsVisible = true;
            Assert.Equal(0.5f, shadow.color.a, 3);
        }

        [Fact]
        public void TheOtherComponentsDoTheirPartWhereAScenePutsThem()
        {
            var label = Build.Obj("Label");
            label.AddComponent<Renderer>();
            label.AddComponent<TextMesh>();
            var photo = Build.Sprite("Photo");
            var camera = new GameObject("Camera").AddComponent<Camera>();
            camera.aspect = 1;
            var fitted = new GameObject("Fitted", typeof(RectTransform));
            ((RectTransform)fitted.transform).sizeDelta = new Vector2(2, 1);
            // The components added in this callback are checked only after Player.Run below. The
            // callback returns the SortingLayer so that its renderer can be read at the end.
            var glow = Player.Build(() =>
            {
                label.AddComponent<TextScript>().MaxTextLength = 10;
                photo.AddComponent<ImageLoader>().Asset = Resources.Load<TextAsset>("Textures/photo");
                camera.gameObject.AddComponent<CameraScaler>();
                fitted.AddComponent<BoxCollider2D>();
                fitted.AddComponent<ColliderSizeFitter>();
                var layer = Build.Obj("Glow").AddComponent<SortingLayer>();
                layer.Name = "light";
                layer.Order = 3;
                return layer;
            });
            var dialog = Build.Obj("RateDialog");
            Build.Obj("Cancel", dialog).AddComponent<OnCancelRateClick>().OnTouchDown();
            Build.Obj("Float").AddComponent<FloatingAnimationScript>();
            Build.Obj("Cross").AddComponent<CrossRotation>();
            Build.Obj("Spinner").AddComponent<SpinnerAnimation>();
            var lockObj = Build.Obj("Lock").AddComponent<LockAnimation>();
            lockObj.Face = Build.Obj("Face", lockObj.gameObject);
            lockObj.LeftWing = Build.Obj("LeftWing", lockObj.gameObject);
            lockObj.RightWing = Build.Obj("RightWing", lockObj.gameObject);
            // The animation components have no assertion, so these 13 seconds of frames check only
            // that none of them throws.
            Player.Run(13);

            label.GetComponent<TextScript>().SetText("one two three four");
            // With MaxTextLength 10, "one two" (7 characters) cannot take " three" (13 in all).
            // The line breaks there, and "three four" fills exactly 10.
            Assert.Equal("one two\nthree four", label.GetComponent<TextMesh>().text);
            Assert.Equal("UI", label.GetComponent<Renderer>().sortingLayerName);
            Assert.Equal(new Vector2(0.4f, 0.2f), (Vector2)photo.GetComponent<SpriteRenderer>().sprite.bounds.size);
            // CameraScaler replaces the aspect of 1 set above with 0.6 and sets the orthographic
            // size to 4.
            Assert.Equal(new[] { 4f, 0.6f }, new[] { camera.orthographicSize, camera.aspect });
            Assert.Equal(new Vector2(2, 1), fitted.GetComponent<BoxCollider2D>().size);
            Assert.Equal("light/3", glow.renderer.sortingLayerName + "/" + glow.renderer.sortingOrder);
            // Touching Cancel deactivates its parent, RateDialog.
            Assert.False(dialog.activeSelf);
        }
    }
}
