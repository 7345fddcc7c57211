/*
 * Styles the widgets, buttons and mesh renderer on its own GameObject from the scene's
 * TemplateManager, once, when Start runs. fontType picks which of the template's three fonts
 * labels and popup lists use. colorType picks which of its three colors each component receives,
 * and some components get a contrasting color for selection or pressed states. Each component type
 * is checked separately, so an object carrying several of them has every one styled, in the order
 * the blocks appear, and later blocks can overwrite earlier ones. Changes made to the
 * TemplateManager afterwards are not picked up.
 */
using UnityEngine;

public class ApplyTemplateSettings : MonoBehaviour {
    /// <summary>
    /// Selects regularFont, boldFont or heavyFont from the template; an integer cast into the enum
    /// outside its three values falls back to regularFont.
    /// </summary>
    public FontType fontType;
    /// <summary>
    /// Selects mainColor, secondaryColor or backgroundColor as the base color; how that maps onto
    /// each component's colors differs per block below, and out-of-range values fall back per
    /// block.
    /// </summary>
    public ColorType colorType;
    // Use this for initialization
    void Start() {
        // FindObjectOfType returns one active TemplateManager, so with several in the scene this
        // code does not choose which one is used; with none, the object is left unstyled and only
        // a log line is written.
        TemplateManager template = FindObjectOfType(typeof(TemplateManager)) as TemplateManager;
        if (!template) {
            Debug.Log("Can't find TemplateManager");
            return;
        }
        // Labels get both a font and a whole color, so a template color with alpha below 1 also
        // changes the label's transparency.
        if (this.GetComponent<UILabel>() != null) {
            switch (fontType) {
				case FontType.Regular:
                    this.GetComponent<UILabel>().trueTypeFont = template.regularFont;
                    break;
                case FontType.Bold:
                    this.GetComponent<UILabel>().trueTypeFont = template.boldFont;
                    break;
                case FontType.Heavy:
                    this.GetComponent<UILabel>().trueTypeFont = template.heavyFont;
                    break;
                default:
                    this.GetComponent<UILabel>().trueTypeFont = template.regularFont;
                    break;
            }
            switch (colorType) {
                case ColorType.Main:
                    this.GetComponent<UILabel>().color = template.mainColor;
                    break;
                case ColorType.Secondary:
                    this.GetComponent<UILabel>().color = template.secondaryColor;
                    break;
                case ColorType.Background:
                    this.GetComponent<UILabel>().color = template.backgroundColor;
                    break;
                default:
                    this.GetComponent<UILabel>().color = template.mainColor;
                    break;
            }
        }
        // Sprites keep their own alpha and take only r, g and b from the template: a sprite at
        // alpha 0.4 recolored to mainColor stays at 0.4.
        if (this.GetComponent<UISprite>() != null) {
            switch (colorType) {
                case ColorType.Main:
                    this.GetComponent<UISprite>().color = new Color(template.mainColor.r, template.mainColor.g, template.mainColor.b, this.GetComponent<UISprite>().color.a);
                    break;
                case ColorType.Secondary:
                    this.GetComponent<UISprite>().color = new Color(template.secondaryColor.r, template.secondaryColor.g, template.secondaryColor.b, this.GetComponent<UISprite>().color.a);
                    break;
                case ColorType.Background:
                    this.GetComponent<UISprite>().color = new Color(template.backgroundColor.r, template.backgroundColor.g, template.backgroundColor.b, this.GetComponent<UISprite>().color.a);
                    break;
                default:
                    this.GetComponent<UISprite>().color = new Color(template.mainColor.r, template.mainColor.g, template.mainColor.b, this.GetComponent<UISprite>().color.a);
                    break;
            }
        }
        // All four state colors of the Selectable receive the same template rgb, each keeping its
        // own alpha, so pressed, highlighted and disabled look alike apart from transparency.
        // ColorBlock is a struct, so the edited copy only takes effect once written back to
        // selectable.colors, as each case does.
        if (this.GetComponent<UnityEngine.UI.Selectable>() != null) {
            UnityEngine.UI.Selectable selectable = this.GetComponent<UnityEngine.UI.Selectable>();
            UnityEngine.UI.ColorBlock colorBlock = selectable.colors;
            switch (colorType) {
                case ColorType.Main:
                    colorBlock.pressedColor = new Color(template.mainColor.r, template.mainColor.g, template.mainColor.b, colorBlock.pressedColor.a);
                    colorBlock.highlightedColor = new Color(template.mainColor.r, template.mainColor.g, template.mainColor.b, colorBlock.highlightedColor.a);
                    colorBlock.disabledColor = new Color(template.mainColor.r, template.mainColor.g, template.mainColor.b, colorBlock.disabledColor.a);
                    colorBlock.normalColor = new Color(template.mainColor.r, template.mainColor.g, template.mainColor.b, colorBlock.normalColor.a);
                    selectable.colors = colorBlock;
                    break;
                case ColorType.Secondary:
                    colorBlock.normalColor = new Color(template.secondaryColor.r, template.secondaryColor.g, template.secondaryColor.b, colorBlock.normalColor.a);
                    colorBlock.disabledColor = new Color(template.secondaryColor.r, template.secondaryColor.g, template.secondaryColor.b, colorBlock.disabledColor.a);
                    colorBlock.highlightedColor = new Color(template.secondaryColor.r, template.secondaryColor.g, template.secondaryColor.b, colorBlock.highlightedColor.a);
                    colorBlock.pressedColor = new Color(template.secondaryColor.r, template.secondaryColor.g, template.secondaryColor.b, colorBlock.pressedColor.a);
                    selectable.colors = colorBlock;
                    break;
                case ColorType.Background:
                    colorBlock.normalColor = new Color(template.backgroundColor.r, template.backgroundColor.g, template.backgroundColor.b, colorBlock.normalColor.a);
                    colorBlock.disabledColor = new Color(template.backgroundColor.r, template.backgroundColor.g, template.backgroundColor.b, colorBlock.disabledColor.a);
                    colorBlock.highlightedColor = new Color(template.backgroundColor.r, template.backgroundColor.g, template.backgroundColor.b, colorBlock.highlightedColor.a);
                    colorBlock.pressedColor = new Color(template.backgroundColor.r, template.backgroundColor.g, template.backgroundColor.b, colorBlock.pressedColor.a);
                    selectable.colors = colorBlock;
                    break;
                default:
                    colorBlock.normalColor = new Color(template.mainColor.r, template.mainColor.g, template.mainColor.b, colorBlock.normalColor.a);
                    colorBlock.disabledColor = new Color(template.mainColor.r, template.mainColor.g, template.mainColor.b, colorBlock.disabledColor.a);
                    colorBlock.highlightedColor = new Color(template.mainColor.r, template.mainColor.g, template.mainColor.b, colorBlock.highlightedColor.a);
                    colorBlock.pressedColor = new Color(template.mainColor.r, template.mainColor.g, template.mainColor.b, colorBlock.pressedColor.a);
                    selectable.colors = colorBlock;
                    break;
            }
        }
        // Reading material gives this renderer its own material instance, so other objects sharing
        // the material keep their color; alpha is preserved as for sprites.
        if (this.GetComponent<MeshRenderer>() != null) {
            switch (colorType) {
                case ColorType.Main:
                    this.GetComponent<MeshRenderer>().material.color = new Color(template.mainColor.r, template.mainColor.g, template.mainColor.b, this.GetComponent<MeshRenderer>().material.color.a);
                    break;
                case ColorType.Secondary:
                    this.GetComponent<MeshRenderer>().material.color = new Color(template.secondaryColor.r, template.secondaryColor.g, template.secondaryColor.b, this.GetComponent<MeshRenderer>().material.color.a);
                    break;
                case ColorType.Background:
                    this.GetComponent<MeshRenderer>().material.color = new Color(template.backgroundColor.r, template.backgroundColor.g, template.backgroundColor.b, this.GetComponent<MeshRenderer>().material.color.a);
                    break;
                default:
                    this.GetComponent<MeshRenderer>().material.color = new Color(template.mainColor.r, template.mainColor.g, template.mainColor.b, this.GetComponent<MeshRenderer>().material.color.a);
                    break;
            }
        }
        // Popup lists use a single color for text, background and highlight in Main, Secondary and
        // out-of-range cases, while Background gives secondaryColor text over backgroundColor fill
        // and highlight. The font follows fontType exactly as for labels.
        if (this.GetComponent<UIPopupList>() != null) {
            switch (colorType) {
                case ColorType.Main:
                    this.GetComponent<UIPopupList>().textColor = template.mainColor;
                    this.GetComponent<UIPopupList>().backgroundColor = template.mainColor;
                    this.GetComponent<UIPopupList>().highlightColor = template.mainColor;
                    break;
                case ColorType.Secondary:
                    this.GetComponent<UIPopupList>().textColor = template.mainColor;
                    this.GetComponent<UIPopupList>().backgroundColor = template.mainColor;
                    this.GetComponent<UIPopupList>().highlightColor = template.mainColor;
                    break;
                case ColorType.Background:
                    this.GetComponent<UIPopupList>().textColor = template.secondaryColor;
                    this.GetComponent<UIPopupList>().backgroundColor = template.backgroundColor;
                    this.GetComponent<UIPopupList>().highlightColor = template.backgroundColor;
                    break;
                default:
                    this.GetComponent<UIPopupList>().textColor = template.mainColor;
                    this.GetComponent<UIPopupList>().backgroundColor = template.mainColor;
                    this.GetComponent<UIPopupList>().highlightColor = template.mainColor;
                    break;
            }
            switch (fontType) {
                case FontType.Regular:
                    this.GetComponent<UIPopupList>().trueTypeFont = template.regularFont;
                    break;
                case FontType.Bold:
                    this.GetComponent<UIPopupList>().trueTypeFont = template.boldFont;
                    break;
                case FontType.Heavy:
                    this.GetComponent<UIPopupList>().trueTypeFont = template.heavyFont;
                    break;
                default:
                    this.GetComponent<UIPopupList>().trueTypeFont = template.regularFont;
                    break;
            }
        }
        // Input fields take their text and caret color from colorType and a selection tint at half
        // opacity from another template color; for example Main selects with backgroundColor's rgb
        // at alpha 0.5. This block runs after the sprite block, so its whole backgroundColor
        // assignment, alpha included, replaces the alpha-preserving sprite color set earlier.
        if (this.GetComponent<UIInput>() != null) {
            switch (colorType) {
                case ColorType.Main:
                    this.GetComponent<UIInput>().activeTextColor = template.mainColor;
                    this.GetComponent<UIInput>().caretColor = template.mainColor;
                    this.GetComponent<UIInput>().selectionColor = new Color(template.backgroundColor.r, template.backgroundColor.g, template.backgroundColor.b, 0.5f);
                    this.GetComponent<UISprite>().color = template.backgroundColor;
                    break;
                case ColorType.Secondary:
                    this.GetComponent<UIInput>().activeTextColor = template.secondaryColor;
                    this.GetComponent<UIInput>().caretColor = template.secondaryColor;
                    this.GetComponent<UIInput>().selectionColor = new Color(template.mainColor.r, template.mainColor.g, template.mainColor.b, 0.5f);
                    this.GetComponent<UISprite>().color = template.backgroundColor;
                    break;
                case ColorType.Background:
                    this.GetComponent<UIInput>().activeTextColor = template.backgroundColor;
                    this.GetComponent<UIInput>().caretColor = template.backgroundColor;
                    this.GetComponent<UIInput>().selectionColor = new Color(template.mainColor.r, template.mainColor.g, template.mainColor.b, 0.5f);
                    this.GetComponent<UISprite>().color = template.backgroundColor;
                    break;
                default:
                    this.GetComponent<UIInput>().activeTextColor = template.mainColor;
                    this.GetComponent<UIInput>().caretColor = template.mainColor;
                    this.GetComponent<UIInput>().selectionColor = new Color(template.backgroundColor.r, template.backgroundColor.g, template.backgroundColor.b, 0.5f);
                    this.GetComponent<UISprite>().color = template.backgroundColor;
                    break;
            }
        }
        // Every UIButton on the object is styled, and its colors depend on what its tweenTarget
        // carries; the label check comes first, so a target holding both a label and a sprite
        // follows the label rules, and a target with neither is left unchanged.
        foreach (UIButton ub in this.GetComponents<UIButton>()) {
            if (ub.tweenTarget.GetComponent<UILabel>() != null) {
                // For label targets the normal and hover colors follow colorType and pressing
                // switches to a contrasting color: Main shows mainColor and turns backgroundColor
                // when pressed, Background shows backgroundColor and turns secondaryColor.
                switch (colorType) {
                    case ColorType.Main:
                        ub.defaultColor = template.mainColor;
                        ub.hover = template.mainColor;
                        ub.pressed = template.backgroundColor;
                        break;
                    case ColorType.Secondary:
                        ub.defaultColor = template.secondaryColor;
                        ub.hover = template.secondaryColor;
                        ub.pressed = template.backgroundColor;
                        break;
                    case ColorType.Background:
                        ub.defaultColor = template.backgroundColor;
                        ub.hover = template.backgroundColor;
                        ub.pressed = template.secondaryColor;
                        break;
                    default:
                        ub.defaultColor = template.backgroundColor;
                        ub.hover = template.backgroundColor;
                        ub.pressed = template.mainColor;
                        break;
                }
            } else if (ub.tweenTarget.GetComponent<UISprite>() != null) {
                // Sprite targets get the reverse pairing: Main and Secondary show backgroundColor
                // and press to mainColor, while Background and out-of-range values show mainColor
                // and press to backgroundColor.
                switch (colorType) {
                    case ColorType.Main:
                        ub.defaultColor = template.backgroundColor;
                        ub.hover = template.backgroundColor;
                        ub.pressed = template.mainColor;
                        break;
                    case ColorType.Secondary:
                        ub.defaultColor = template.backgroundColor;
                        ub.hover = template.backgroundColor;
                        ub.pressed = template.mainColor;
                        break;
                    case ColorType.Background:
                        ub.defaultColor = template.mainColor;
                        ub.hover = template.mainColor;
                        ub.pressed = template.backgroundColor;
                        break;
                    default:
                        ub.defaultColor = template.mainColor;
                        ub.hover = template.mainColor;
                        ub.pressed = template.backgroundColor;
                        break;
                }
            }
        }
    }

    public enum ColorType {
        Main,
        Secondary,
        Background
    }

    public enum FontType {
        Regular,
        Bold,
        Heavy
    }
}
