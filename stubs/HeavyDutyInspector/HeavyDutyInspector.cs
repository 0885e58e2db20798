/*
 * Replacement for the HeavyDutyInspector add-on: its inspector attributes only. They draw editor
 * controls in the engine's editor and do nothing at run time.
 */
using System;

namespace HeavyDutyInspector
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ButtonAttribute : Attribute
    {
        public readonly string buttonText, buttonFunction;
        public ButtonAttribute(string buttonText, string buttonFunction, bool hideVariable = false)
        {
            this.buttonText = buttonText; this.buttonFunction = buttonFunction;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class ReorderableListAttribute : Attribute
    {
        public ReorderableListAttribute(bool doubleClickToEdit, bool useDefaultEditor) { }
    }
}
