/*
 * Holds a process-wide registry of DevExpress WPF themes: a selectable list, plus a default and a
 * current theme that both start as a theme named None. Init fills the list from the registered
 * themes, leaving out names containing office2010 in any case and the exact name LightGray. Names
 * are resolved through Theme.FindTheme. Only ChangeTheme raises OnThemeChanged; the other setters
 * store values silently.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.FilteringUI;
using Sydefen.Definitions;

namespace Sydefen.Utils
{
    public static class XpfThemeManager
    {
        public delegate void ThemeChangedDelegate(Theme theme);
        public static event ThemeChangedDelegate OnThemeChanged;

        private static List<DevExpress.Xpf.Core.Theme> _AvailableThemes = new List<Theme>();
        public static List<DevExpress.Xpf.Core.Theme> AvailableThemes
        { 
            get
            {
                return _AvailableThemes;
            }
        }
        private static Theme _CurrentTheme = new Theme("None");
        public static Theme CurrentTheme
        {
            get
            {
                return _CurrentTheme;
            }
            set
            {
               _CurrentTheme = value;
            }
        }
        private static Theme _DefaultTheme = new Theme("None");
        public static Theme DefaultTheme
        {
            get
            {
                return _DefaultTheme;
            }
            set
            {
                _DefaultTheme = value;
            }
        }
        public static void SetDefaultTheme(string ThemeName)
        {
            try
            {
                // An unresolved name leaves the default unchanged, and exceptions are logged
                // instead of thrown.
                Theme theme = Theme.FindTheme(ThemeName);
                if (theme != null)
                {
                    _DefaultTheme = theme;
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        public static void SetCurrentTheme(string ThemeName)
        {
            try
            {
                Theme theme = Theme.FindTheme(ThemeName);
                if (theme != null)
                {
                    CurrentTheme = theme;
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }

        }
        public static void ChangeTheme(string ThemeName)
        {
            try
            {
                Theme theme = Theme.FindTheme(ThemeName);
                if (theme != null)
                {
                    // Stores a new Theme built from the name rather than the found instance, and
                    // passes that to subscribers.
                    CurrentTheme = new Theme(ThemeName);
                    if (OnThemeChanged != null)
                    {
                        OnThemeChanged(_CurrentTheme);
                    }
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }

        }
        public static void AddAvailableTheme(string ThemeName)
        {
            // Has no try block, so lookup exceptions reach the caller; duplicates are not checked.
            Theme theme = Theme.FindTheme(ThemeName);
            if (theme != null)
            {
                AvailableThemes.Add(theme);
            }
        }

        public static void RemoveAvailableTheme(string ThemeName)
        {
            // A name that resolves to nothing, or that is not in the list, leaves the list
            // unchanged.
            AvailableThemes.Remove(Theme.FindTheme(ThemeName));
        }

        public static void Init()
        {
            try
            {
                // Each call appends to the list without clearing it first.
                foreach (Theme theme in Theme.Themes)
                {
                    if (!theme.Name.ToLower().Contains("office2010") && theme.Name != "LightGray")
                    {
                        AvailableThemes.Add(theme);
                    }
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error("ERROR IN XPFTHEMEMANAGER INIT()");
                SimpleTrace.Error(exc.ToString());
            }
        }

    }
}
