/*
 * Opens the no-internet dialog through WindowManager and checks its name, its localized text, and
 * that it is destroyed after its button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BuildTest : GameTest
{
    [Fact]
    public void NoInternetDialogIsLoadedLocalizedAndClosesOnAccept()
    {
        var dialog = WindowManager.Instance.ShowNoInternetWindow();
        Host.Frame();

        Assert.Equal("OneButtonDialogWindow", dialog.name);
        // The text must equal the localized value and differ from the key, so a lookup that falls
        // back to the key fails.
        Assert.Contains(dialog.GetComponentsInChildren<Text>(), t => t.text == XLocalization.Get("NoInternetWindowQuestion") && t.text != "NoInternetWindowQuestion");
        Do("click " + dialog.GetComponentInChildren<Button>().name);
        Do("wait 0.1");
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null would not
        // see.
        Assert.True(dialog == null);
    }
}
