/*
 * Holds the app's color palette and fonts, and switches between the light and dark looks of the
 * user interface. Initialize reads the saved theme setting and passes it to ApplyTheme. ApplyTheme
 * stores the choice in CurrentTheme, which every color property reads each time it is accessed,
 * then loads the matching Telerik theme package and updates the window icons. Errors during theme
 * loading or icon swapping are swallowed, so CurrentTheme may change while the visual theme stays
 * the same.
 */
using System;
using System.Drawing;
using Telerik.WinControls;
using VirtualMailer.Properties;

namespace VirtualMailer.Classes
{
    internal class AppTheme
    {
        /// <summary>
        /// Starts as Dark, so colors read before Initialize runs use the dark palette.
        /// </summary>
        public static ThemeType CurrentTheme { get; set; } = ThemeType.Dark;
        
        // Surfaces
        public static Color Base => CurrentTheme == ThemeType.Dark ? Color.FromArgb(45, 45, 48) : Color.FromArgb(220, 220, 220);
        public static Color BaseDarker => CurrentTheme == ThemeType.Dark ? Color.FromArgb(26, 26, 26) : Color.FromArgb(200, 200, 200); 
        /// <summary>
        /// Several properties below return the same color in both themes, so only the Dark/Light
        /// pairs that differ change on a switch.
        /// </summary>
        public static Color BaseLighter => CurrentTheme == ThemeType.Dark ? Color.FromArgb(62, 62, 64) : Color.FromArgb(62, 62, 64);
        
        // Accents
        public static Color PrimaryAccentColor => CurrentTheme == ThemeType.Dark ? Color.FromArgb(35, 97, 128) : Color.FromArgb(35, 97, 128);
        public static Color PrimaryTextColor => CurrentTheme == ThemeType.Dark ? Color.White : Color.White;

        // Semantic Aliases
        public static Color CommandButtonHoverColor => CurrentTheme == ThemeType.Dark ? Color.FromArgb(35, 35, 35) : Color.FromArgb(120, 120, 120);
        public static Color SubduedTextColor => CurrentTheme == ThemeType.Dark ? Color.FromArgb(150, 150, 150) : Color.FromArgb(150, 150, 150);
        public static Color SelectedTileBackColor => CurrentTheme == ThemeType.Dark ? Color.FromArgb(35, 35, 35) : Color.FromArgb(120, 120, 120);
        public static Color TemplateTileBackColor => CurrentTheme == ThemeType.Dark ? Color.FromArgb(232, 236, 242) : Color.FromArgb(242, 244, 247);
        public static Color TemplateTileSelectedBackColor => CurrentTheme == ThemeType.Dark ? Color.FromArgb(204, 232, 255) : Color.FromArgb(204, 232, 255);
        public static Color TileBorderColor => CurrentTheme == ThemeType.Dark ? Color.FromArgb(60, 60, 60) : Color.FromArgb(60, 60, 60);
        public static Color PanelDividerColor => CurrentTheme == ThemeType.Dark ? Color.FromArgb(60, 60, 60) : Color.FromArgb(60, 60, 60);
        public static Color TextAccent => CurrentTheme == ThemeType.Dark ? Color.FromArgb(240, 232, 184) : Color.Black;

        public static Color ButtonBorderColor => CurrentTheme == ThemeType.Dark ? Color.FromArgb(70, 70, 70) : Color.FromArgb(70, 70, 70);
        public static Color ButtonFillHovered => CurrentTheme == ThemeType.Dark ? Color.FromArgb(70, 70, 70) : Color.FromArgb(70, 70, 70);

        /// <summary>
        /// Each read builds a new Font object, so two reads never return the same instance.
        /// </summary>
        public static Font TileFont => new Font("Segoe UI", 11f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        public static Font StandardFont => new Font("Segoe UI", 9.5f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        public static Font SmallerFont => new Font("Segoe UI", 8.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);

        /// <summary>
        /// Reads the saved theme setting, falling back to Dark when the setting is empty or does
        /// not parse.
        /// </summary>
        public static void Initialize()
        {
            string themeStr = Settings.Default.Theme;
            ThemeType theme = ThemeType.Dark;
            if (!string.IsNullOrEmpty(themeStr))
            {
                // Enum.Parse without ignoreCase is case-sensitive, so "Light" parses but "light"
                // throws, is caught, and leaves Dark.
                try { theme = (ThemeType)Enum.Parse(typeof(ThemeType), themeStr); } catch { }
            }
            ApplyTheme(theme);
        }

        /// <summary>
        /// Sets CurrentTheme before any loading, so the color properties follow the requested theme
        /// even if the Telerik calls below fail.
        /// </summary>
        public static void ApplyTheme(ThemeType type)
        {
            CurrentTheme = type;
            
            string telerikThemeName = "VisualStudio2012Dark";
            string tsspResourceName = "VirtualMailer.Themes.Dark.tssp";

            // The variables start with the dark names, so any ThemeType other than Light ends up
            // with the dark package.
            if (type == ThemeType.Light)
            {
                telerikThemeName = "VisualStudio2012Light";
                tsspResourceName = "VirtualMailer.Themes.Light.tssp";
            }
            else if (type == ThemeType.Dark)
            {
                telerikThemeName = "VisualStudio2012Dark";
                tsspResourceName = "VirtualMailer.Themes.Dark.tssp";
            }

            try
            {
                // Load the custom theme resource
                Telerik.WinControls.ThemeResolutionService.LoadPackageResource(tsspResourceName);
                
                // Apply it
                Telerik.WinControls.ThemeResolutionService.ApplicationThemeName = telerikThemeName;
                
                // Update App Icon
                UpdateAppIcon(type);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Picks the dark icon only for Dark; any other value uses the light icon.
        /// </summary>
        private static void UpdateAppIcon(ThemeType type)
        {
            try
            {
                string iconPath = type == ThemeType.Dark 
                    ? "VirtualMailer.Resources.Icons.Dark.ico" 
                    : "VirtualMailer.Resources.Icons.Light.ico";

                using (var stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(iconPath))
                {
                    if (stream != null)
                    {
                        using (var icon = new Icon(stream))
                        {
                            // Only forms open at this moment are updated; forms created later keep
                            // their designer icon.
                            foreach (System.Windows.Forms.Form openForm in System.Windows.Forms.Application.OpenForms)
                            {
                                // Each form gets its own clone because the source icon is disposed
                                // when the using block ends.
                                openForm.Icon = (Icon)icon.Clone();
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
        }
    }
}
