/*
 * Builds a root with two children, one holding a raw-image graphic with an OutlineImage and one a
 * sprite renderer with an OutlineSpriteRenderer, and gives each outline a named material. It then
 * adds an OutlineHighligher on the root and drives it through SetConfig, IsEnabled and Config
 * changes. After each step it prints what the two outline renderers show.
 */
using System;
using System.Linq;
using OutlineLibrary;
using UnityEngine;
using UnityEngine.UI;
using Varwin;

var root = new GameObject("Root");
var imageObject = new GameObject("Image");
var spriteObject = new GameObject("Sprite");
imageObject.transform.parent = spriteObject.transform.parent = root.transform;
// Both children stay inactive while components are added, so under the stub no Awake or OnEnable
// runs until the material and texture are set.
imageObject.SetActive(false);
spriteObject.SetActive(false);
imageObject.AddComponent<CanvasRenderer>();
imageObject.AddComponent<RawImage>().texture = new Texture { name = "ImageTexture" };
var image = imageObject.AddComponent<OutlineImage>();
image.Material = new Material { name = "ImageOutline" };
var spriteRenderer = spriteObject.AddComponent<SpriteRenderer>();
spriteRenderer.sprite = new Sprite { name = "Star" };
spriteRenderer.sortingOrder = 3;
spriteObject.AddComponent<OutlineSpriteRenderer>().TargetMaterial = new Material { name = "SpriteOutline" };
imageObject.SetActive(true);
spriteObject.SetActive(true);
var highlighter = root.AddComponent<OutlineHighligher>();
Show("start");
highlighter.SetConfig(new HighlightConfig { OutlineColor = new Color(0, 1, 0, 1) });
highlighter.IsEnabled = true;
Show("SetConfig, IsEnabled = true");
spriteRenderer.flipX = true;
highlighter.Config = new HighlightConfig { OutlineColor = new Color(1, 0.5f, 0, 1) };
Show("flipX, Config");
highlighter.IsEnabled = false;
Show("IsEnabled = false");

void Show(string step)
{
    // Each Frame.Run sends Update to every on component and then rebuilds dirty graphics. The
    // second run picks up a rebuild that a first-frame Update only marked dirty.
    Frame.Run();
    Frame.Run();

    var canvasRenderer = image.OutlineRenderer.GetComponent<CanvasRenderer>();
    // The sprite object's own renderer comes first in the result and the child outline renderer
    // second. Inactive children are included, so index 1 exists even while the outline is hidden.
    var outline = spriteObject.GetComponentsInChildren<SpriteRenderer>(true)[1];
    var block = new MaterialPropertyBlock();
    outline.GetPropertyBlock(block);
    Console.WriteLine($"after {step}: highlighter IsEnabled {highlighter.IsEnabled}");
    Console.WriteLine($"  image outline active {image.OutlineRenderer.gameObject.activeInHierarchy}, material {canvasRenderer.material?.name}, texture {canvasRenderer.texture?.name}, "
        + $"vertices {string.Join(" ", canvasRenderer.vertices.Select(v => $"({v.position.x},{v.position.y})"))} in {string.Join(" ", canvasRenderer.vertices.Select(v => v.color).Distinct())}");
    Console.WriteLine($"  sprite outline active {outline.gameObject.activeInHierarchy}, sprite {outline.sprite.name}, flipX {outline.flipX}, flipY {outline.flipY}, "
        + $"sortingOrder {outline.sortingOrder}, material {outline.material.name}, _OutlineColor {block.GetColor("_OutlineColor")}");
}
