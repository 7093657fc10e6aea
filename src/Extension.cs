/*
 * Extension methods for UI Image and Text that set text or sprites from LanguageManager by id,
 * fade alpha with DOTween, or set alpha at once. Each first completes any tween running on its
 * target, so a new fade or direct alpha change starts from the finished state instead of competing
 * with a running one.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class Extension
{
    public static void SetText(this Text Text, TextID TextId)
    {
        // The enum value is turned into its number as a string and used as the language key, so
        // the numeric values of TextID must match the keys.
        Text.text = LanguageManager.Instance.GetText(((int)TextId).ToString());
    }
    public static void SetText(this Text Text, string TextId)
    {
        Text.text = LanguageManager.Instance.GetText(TextId);
    }
    public static void SetSpriteText(this Image Image, SpriteTextId SpriteId)
    {
        Image.sprite = LanguageManager.Instance.GetSpriteText(((int)SpriteId).ToString());
    }

    public static Tweener Show(this Image Image)
    {
        Image.DOComplete();
        // Fades alpha to 1 over one second and returns the tweener so callers can chain or wait on
        // it.
        return Image.DOFade(1, 1);
    }
    public static Tweener Hide(this Image Image)
    {
        Image.DOComplete();
        return Image.DOFade(0, 1);
    }
    public static Tweener Show(this Image Image, bool RaycastTarget)
    {
        Image.DOComplete();
        // The raycast flag changes at once, before the fade starts, so a hiding image can stop
        // catching clicks while it is still visible.
        Image.raycastTarget = RaycastTarget;
        return Image.DOFade(1, 1);
    }
    public static Tweener Hide(this Image Image, bool RaycastTarget)
    {
        Image.DOComplete();
        Image.raycastTarget = RaycastTarget;

        return Image.DOFade(0, 1);
    }
    public static void InVisiable(this Image Image)
    {
        Image.DOComplete();
        // Color is a struct, so it is copied, changed and written back to set alpha without
        // touching RGB.
        Color color = Image.color;
        color.a = 0f;
        Image.color = color;
    }
    public static void InVisiable(this Image Image, bool RaycastTarget)
    {
        Image.DOComplete();
        Color color = Image.color;
        color.a = 0f;
        Image.color = color;
        Image.raycastTarget = RaycastTarget;
    }

    public static void Visiable(this Image Image)
    {
        Image.DOComplete();
        Color color = Image.color;
        color.a = 1f;
        Image.color = color;
    }
    public static void Visiable(this Image Image, bool RaycastTarget)
    {
        Image.DOComplete();
        Color color = Image.color;
        color.a = 1f;
        Image.color = color;
        Image.raycastTarget = RaycastTarget;
    }


    public static Tweener Show(this Text Text)
    {
        Text.DOComplete();
        return Text.DOFade(1, 1);
    }
    public static Tweener Hide(this Text Text)
    {
        Text.DOComplete();
        return Text.DOFade(0, 1);
    }
    public static Tweener Show(this Text Text, bool RaycastTarget)
    {
        Text.DOComplete();
        Text.raycastTarget = RaycastTarget;
        return Text.DOFade(1, 1);
    }
    public static Tweener Hide(this Text Text, bool RaycastTarget)
    {
        Text.DOComplete();
        Text.raycastTarget = RaycastTarget;
        return Text.DOFade(0, 1);
    }
    public static void InVisiable(this Text Text)
    {
        Text.DOComplete();
        Color color = Text.color;
        color.a = 0f;
        Text.color = color;
    }

    public static void Visiable(this Text Text)
    {
        Text.DOComplete();
        Color color = Text.color;
        color.a = 1f;
        Text.color = color;
    }

    public static Tweener PasswordRight(this Text Text)
    {
        Text.DOComplete();
        // Replaces the text with a check mark over half a second, with rich text on and scrambled
        // characters drawn from all sets.
        return Text.DOText("✓", 0.5f, true, ScrambleMode.All);
    }
}
