/*
 * Reuses DialogWindow's behavior unchanged as a separate component type with no added members.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndGameDialogWindow : DialogWindow {
}
