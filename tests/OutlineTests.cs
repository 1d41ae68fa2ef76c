/*
 * Builds the image and sprite outline hierarchy under a root and checks three things. The root
 * highlighter switches and colours the outlines, including one that is inactive. The image outline
 * redraws the graphic's vertex positions in its colour with the same material and texture. The
 * sprite outline copies sprite, flip, material and an _OutlineColor property within one frame.
 * Frames are run by hand, as Frame.Run only updates components and rebuilds graphics when called.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Varwin;
using Xunit;

namespace OutlineLibrary.Tests
{
    public class OutlineTests
    {
        private static readonly Color Red = new Color(1, 0, 0, 1);

        /// <summary>
        /// Children are deactivated before components are added, so the outlines' Awake and
        /// OnEnable run only after their material and texture are assigned.
        /// </summary>
        private static (OutlineImage, OutlineSpriteRenderer) CreateOutlines(GameObject root)
        {
            var imageObject = new GameObject("Image");
            var spriteObject = new GameObject("Sprite");
            imageObject.transform.parent = spriteObject.transform.parent = root.transform;
            imageObject.SetActive(false);
            spriteObject.SetActive(false);
            imageObject.AddComponent<CanvasRenderer>();
            imageObject.AddComponent<RawImage>().texture = new Texture();
            var image = imageObject.AddComponent<OutlineImage>();
            image.Material = new Material();
            spriteObject.AddComponent<SpriteRenderer>().sprite = new Sprite();
            var sprite = spriteObject.AddComponent<OutlineSpriteRenderer>();
            sprite.TargetMaterial = new Material();
            imageObject.SetActive(true);
            spriteObject.SetActive(true);
            return (image, sprite);
        }

        [Fact]
        public void HighlighterSwitchesAndColoursEveryOutlineUnderIt()
        {
            var root = new GameObject("Root");
            var (image, sprite) = CreateOutlines(root);
            // The sprite child is inactive when the highlighter is added and switched on. The
            // asserts that follow check that it still reaches the inactive outline.
            sprite.gameObject.SetActive(false);
            var highlighter = root.AddComponent<OutlineHighligher>();
            Assert.False(image.IsEnabled || sprite.IsEnabled || highlighter.IsEnabled);

            highlighter.IsEnabled = true;
            Assert.True(image.IsEnabled && sprite.IsEnabled);
            sprite.gameObject.SetActive(true);
            // Switching one outline off directly is expected to leave the highlighter reporting
            // on.
            image.IsEnabled = false;
            Assert.True(highlighter.IsEnabled);

            highlighter.SetConfig(new HighlightConfig { OutlineColor = Red });
            // A null Config after SetConfig is expected to keep the red set before rather than
            // clear it.
            highlighter.Config = null;
            Assert.Equal(Red, image.OutlineRenderer.color);
        }

        [Fact]
        public void OutlineImageRedrawsTheGraphicsVerticesInItsColour()
        {
            var (image, _) = CreateOutlines(new GameObject("Root"));
            image.IsEnabled = true;
            image.SetOutline(Red, 1);
            Frame.Run();
            Frame.Run();

            // The graphic's own CanvasRenderer comes first and the outline child's second.
            var outline = image.GetComponentsInChildren<CanvasRenderer>(true)[1];
            Assert.Equal(image.GetComponent<CanvasRenderer>().vertices.Select(v => v.position), outline.vertices.Select(v => v.position));
            // Vertices store Color32, so Red (1,0,0,1) is compared as (255,0,0,255).
            Assert.All(outline.vertices, v => Assert.Equal((Color32)Red, v.color));
            Assert.Same(image.Material, outline.material);
            Assert.Same(image.GetComponent<RawImage>().texture, outline.texture);
            image.IsEnabled = false;
            Assert.False(outline.gameObject.activeSelf);
        }

        [Fact]
        public void OutlineSpriteFollowsTheSpriteRenderer()
        {
            var (_, sprite) = CreateOutlines(new GameObject("Root"));
            var spriteRenderer = sprite.GetComponent<SpriteRenderer>();
            sprite.SetOutline(Red, 1);
            // The sprite and flip change after SetOutline. With a single frame and no Graphic
            // rebuild for sprite renderers, the outline must copy them during Update.
            spriteRenderer.sprite = new Sprite();
            spriteRenderer.flipX = true;
            Frame.Run();

            var outline = sprite.GetComponentsInChildren<SpriteRenderer>(true)[1];
            Assert.Same(spriteRenderer.sprite, outline.sprite);
            Assert.True(outline.flipX);
            Assert.Same(sprite.TargetMaterial, outline.material);
            var block = new MaterialPropertyBlock();
            outline.GetPropertyBlock(block);
            Assert.Equal(Red, block.GetColor("_OutlineColor"));
            // Disabling the component is expected to deactivate the outline object itself, not
            // only stop updating it.
            sprite.enabled = false;
            Assert.False(outline.gameObject.activeSelf);
        }
    }
}
