using System;
using System.Collections.Generic;

// Keeps whether each scene panel is open; every panel starts closed.
public class UIManager
{
    public class Panel
    {
        public bool isOpen;
    }

    public static UIManager Instance = new UIManager();

    public Dictionary<UINaemEnum, Panel> panels = new Dictionary<UINaemEnum, Panel>();

    public UIManager()
    {
        foreach (UINaemEnum name in Enum.GetValues(typeof(UINaemEnum)))
            panels[name] = new Panel();
    }
}
