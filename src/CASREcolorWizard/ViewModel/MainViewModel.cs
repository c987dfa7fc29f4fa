/*
 * Drives a three-page wizard that loads CASP resources from a package or resource.cfg, lets the
 * user pick one, edit a copy of it, and write that copy to a new package file. Page 1 collects a
 * creator name and a source path, validates them and saves them to settings.dat. Page2_Enter
 * builds a GameLibrary from that path and lists the CASP entries through name-based filters;
 * selecting one decodes its swatch and diffuse textures into bitmaps. Page3_Enter clones the
 * selection into NewItem, which the colour, swatch, name and flag properties then edit, and
 * Save_As passes it to ProcessOutput. Most setters raise PropertyChanging/PropertyChanged and then
 * chain into validation, filtering or saving, so the order of assignments matters throughout.
 */
namespace CASRecolor.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;

    using GalaSoft.MvvmLight;
    using S3ToolKit.GameFiles;
    using S3ToolKit.GameFiles.Library;
    using S3ToolKit.GameFiles.Package;
    using S3ToolKit.GameFiles.Resource4;
    using S3ToolKit.GameFiles.ResourceCFG;
    using S3ToolKit.Utils;
    using S3ToolKit.Utils.Logging;
    using S3ToolKit.Utils.Registry4;
    using Microsoft.Xna.Framework.Graphics;

    using Path = System.IO.Path;

    /// <summary>
    /// This class contains properties that the main View can data bind to.
    /// <para>
    /// Use the <strong>mvvminpc</strong> snippet to add bindable properties to this ViewModel.
    /// </para>
    /// <para>
    /// You can also use Blend to data bind with the tool's support.
    /// </para>
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Static logger named after the declaring type's full name and shared by every instance.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType.ToString());

        /// <summary>
        /// Appended to the product name by TitleString.
        /// </summary>
        private string VersionString = "0.8.2 [10/03/2014]";

        /// <summary>
        /// The <see cref="SelectedItemName" /> property's name.
        /// </summary>
        public const string SelectedItemNamePropertyName = "SelectedItemName";

        /// <summary>
        /// The <see cref="SelectedItem" /> property's name.
        /// </summary>
        public const string SelectedItemPropertyName = "SelectedItem";

        /// <summary>
        /// The <see cref="SelectedImage" /> property's name.
        /// </summary>
        public const string SelectedImagePropertyName = "SelectedImage";

        /// <summary>
        /// The <see cref="BackgroundBrush" /> property's name.
        /// </summary>
        public const string BackgroundBrushPropertyName = "BackgroundBrush";

        /// <summary>
        /// Both backing fields start empty, so when LoadSettings first resets them to string.Empty
        /// the setters return early and raise no events.
        /// </summary>
        private string _CreatorName = string.Empty;
        private string _PackagePath = string.Empty;

        /// <summary>
        /// Returned unchanged by DescriptionString for the wizard's opening page.
        /// </summary>
        private const string Description = "This Wizard will walk you though creating a custom CAS recolor for 'The Sims™ 4 Create A Sim'\n\n\nDeveloped by Alex Morgan\n\nAvailable ONLY from http://downloads.example - Don't be fooled by imitations and software thieves!";

        /// <summary>
        /// Set by AddSwatch and cleared by Page3_Enter. When it is true and HasImageSwatch is also
        /// true, ProcessOutput embeds Images/default_swatch.dds instead of copying the item's own
        /// swatch image.
        /// </summary>
        private bool ReplaceSwatch = false;

        /// <summary>
        /// True only while LoadSettings runs. SaveSettings checks it and returns at once.
        /// </summary>
        private bool Loading = false;

        #region Page 1

        /// <summary>
        /// Setups this instance.
        /// </summary>
        public MainViewModel()
        {
            // Logging is configured first so LogManager is enabled before LoadSettings writes its
            // debug messages.
            SetupLogging();

            // Info and Packs must exist before LoadSettings runs, because a game_pack line is
            // looked up in Packs and falls back to Info.BaseGame.
            Info = new InstallationInfo4();
            Packs = new ObservableCollection<InstalledGameEntry4>(Info.Packs);

            LoadSettings();

            // Exactly three brushes and three visibility slots are created here.
            // UpdateImageAndFlags writes SwatchBlockColors[i] and SwatchSubBlockVisible[i] by
            // index for i = 0 to 2 and never adds elements, so these placeholders must exist.
            SwatchBlockColors = new ObservableCollection<Brush>();
            SwatchBlockColors.Add(new SolidColorBrush(Colors.Red));
            SwatchBlockColors.Add(new SolidColorBrush(Colors.Green));
            SwatchBlockColors.Add(new SolidColorBrush(Colors.Blue));

            SwatchSubBlockVisible = new ObservableCollection<Visibility>();
            SwatchSubBlockVisible.Add(Visibility.Visible);
            SwatchSubBlockVisible.Add(Visibility.Visible);
            SwatchSubBlockVisible.Add(Visibility.Visible);

            // Assigning Visible here also raises the derived SwatchBlockVisible, which then reads
            // Collapsed.
            SwatchImageVisible = Visibility.Visible;

            log.Debug("Completed ctor");
        }

        /// <summary>
        /// Turns logging on at Debug level only when LogManager is not already enabled, so an
        /// existing configuration is left alone.
        /// </summary>
        private void SetupLogging()
        {
            if (!LogManager.IsEnabled)
            {
                LogManager.Enable();
                LogManager.Level = LogManager.LogLevel.Debug;
            }

            // The path is built under the user's Personal folder. Here it is only written to the
            // debug log.
            String LogFileName = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    "caldelia.net",
                    "Color Magic",
                    "Logs",
                    "Color Magic.log");

            log.Debug("Log Filename Generated and set as: " + LogFileName);
        }

        /// <summary>
        /// Title String
        /// </summary>
        public String TitleString
        {
            get
            {
                return String.Format("Color Magic v{0}", VersionString);
            }
        }

        /// <summary>
        /// Gets the Description String
        /// </summary>
        public String DescriptionString
        {
            get
            {
                return Description;
            }
        }

        /// <summary>
        /// Gets the package Instructions.
        /// </summary>
        /// <value>
        /// The package Instructions.
        /// </value>
        public String PkgInstructions
        {
            get
            {
                return GetPkgInstructions();
            }
        }

        /// <summary>
        /// Gets the package Instructions.
        /// </summary>
        /// <returns></returns>
        private String GetPkgInstructions()
        {
            return "Please select your game from the following drop down, or click the Manual checkbox and enter the path to a package file you wish to use.";
        }

        /// <summary>
        /// Gets the creator instructions.
        /// </summary>
        /// <value>
        /// The creator instructions.
        /// </value>
        public String CreatorInstructions
        {
            get
            {
                return GetCreatorInstructions();
            }
        }

        private String GetCreatorInstructions()
        {
            return "Please enter your creator identity";
        }

        /// <summary>
        /// Loads the settings.
        /// </summary>
        private void LoadSettings()
        {
            // Loading stays true for the whole parse. Each setter below ends in CheckPage1Valid,
            // which calls SaveSettings, and this flag stops that call from rewriting settings.dat
            // with partly loaded values.
            Loading = true;
            log.Debug("LoadSettings()");
            // The settings file lives under LocalApplicationData. SaveSettings writes it to the
            // same folder.
            String SettingsFullPath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "caldelia.net",
                    "Color Magic",
                    "settings.dat");

            // Both values are reset before parsing, so a missing file or a missing key leaves them
            // empty.
            CreatorName = string.Empty;
            PackagePath = string.Empty;

            if (File.Exists(SettingsFullPath))
            {
                log.Debug("Settings file exists");
                // The file is read in full before any setter runs. Each line is "key=value",
                // unknown keys are ignored, and a later line for the same key overrides an earlier
                // one.
                String[] Lines = File.ReadAllLines(SettingsFullPath);

                foreach (String line in Lines)
                {
                    String[] parts = line.Split("=".ToCharArray());
                    if (parts[0] == "creator")
                    {
                        CreatorName = parts[1];
                    }
                    else if (parts[0] == "package_path")
                    {
                        PackagePath = parts[1];
                    }
                    else if (parts[0] == "game_pack")
                    {
                        // The stored registry name is matched against the installed packs, and
                        // zero or several matches fall back to the base game. Assigning
                        // SelectedPack also resets PackagePath to the pack's Data\Client folder
                        // and sets ManualPath to false. A manual or package_path line therefore
                        // only takes effect if it comes after game_pack in the file, which is the
                        // order SaveSettings writes.
                        IEnumerable<InstalledGameEntry4> Results = Packs.Where(i => i.RegistryName == parts[1]);

                        int Count = Results.Count();
                        if (Count != 1)
                        {
                            SelectedPack = Info.BaseGame;
                        }
                        else
                        {
                            SelectedPack = Results.First();
                        }
                    }
                    else if (parts[0] == "manual")
                    {
                        // Only the exact text "True", which is how SaveSettings formats a true
                        // bool, turns manual mode on. Any other value turns it off.
                        if (parts[1] == "True")
                        {
                            ManualPath = true;
                        }
                        else
                        {
                            ManualPath = false;
                        }
                    }
                }
            }
            else
            {
                log.Debug("No Settigns file");
            }

            Loading = false;
        }

        /// <summary>
        /// Saves the settings.
        /// </summary>
        private void SaveSettings()
        {
            // Reached from every CheckPage1Valid call that has a non-empty creator, so each page-1
            // edit rewrites the whole file.
            log.Debug("SaveSettings()");
            if (Loading)
            {
                return;
            }

            String OutputPath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "caldelia.net",
                    "Color Magic");

            List<String> OutputData = new List<String>();

            // Keys are written in the order creator, game_pack, manual, package_path. LoadSettings
            // depends on this order so that a stored manual path is applied after the pack
            // selection has overwritten PackagePath.
            OutputData.Add(String.Format("{0}={1}", "creator", CreatorName));
            // game_pack is left out when no pack is selected, so on the next start SelectedPack
            // stays null unless another line sets it.
            if (SelectedPack != null)
            {
                OutputData.Add(String.Format("{0}={1}", "game_pack", SelectedPack.RegistryName));
            }
            OutputData.Add(String.Format("{0}={1}", "manual", ManualPath));
            OutputData.Add(String.Format("{0}={1}", "package_path", PackagePath));

            // CreateDirectory creates the whole folder chain and does nothing if it already
            // exists, so the first save works on a fresh profile.
            Directory.CreateDirectory(OutputPath);
            File.WriteAllLines(Path.Combine(OutputPath, "settings.dat"), OutputData);
        }

        /// <summary>
        /// Gets the page1 valid.
        /// </summary>
        /// <value>
        /// The page1 valid.
        /// </value>
        public bool Page1Valid
        {
            get
            {
                return _Page1Valid;
            }
            // Equal values return without raising events. Most setters in this class use the same
            // guard.
            set
            {
                if (_Page1Valid == value)
                {
                    return;
                }
                RaisePropertyChanging("Page1Valid");
                _Page1Valid = value;
                RaisePropertyChanged("Page1Valid");
            }
        }

        /// <summary>
        /// Gets or sets the creator name.
        /// </summary>
        /// <value>
        /// The name of the creator.
        /// </value>
        public string CreatorName
        {
            get
            {
                return _CreatorName;
            }
            set
            {
                if (_CreatorName == value)
                {
                    return;
                }
                RaisePropertyChanging("CreatorName");
                _CreatorName = value;
                RaisePropertyChanged("CreatorName");

                // Every change of creator re-runs page-1 validation, and that validation also
                // saves the settings.
                CheckPage1Valid();
            }
        }

        /// <summary>
        /// Gets or sets the package path.
        /// </summary>
        /// <value>
        /// The package path.
        /// </value>
        public string PackagePath
        {
            get
            {
                return _PackagePath;
            }
            set
            {
                if (_PackagePath == value)
                {
                    return;
                }
                RaisePropertyChanging("PackagePath");
                _PackagePath = value;
                RaisePropertyChanged("PackagePath");

                // Re-validation can assign PackagePath again: a folder path is rewritten to its
                // resource.cfg, which re-enters this setter once.
                CheckPage1Valid();
            }
        }

        /// <summary>
        /// Page 1 is valid when a creator name is set and PackagePath names one of three things: an
        /// existing .package file, an existing resource.cfg, or a folder that contains
        /// resource.cfg.
        /// </summary>
        private void CheckPage1Valid()
        {
            // An empty creator fails at once and returns before SaveSettings, so nothing is saved
            // while the creator is empty.
            if (CreatorName == String.Empty)
            {
                Page1Valid = false;
                return;
            }

            // This extension test is case-sensitive, while the resource.cfg name test below
            // upper-cases first. A path ending in ".PACKAGE" therefore falls through to the folder
            // branch.
            if (Path.GetExtension(Path.GetFileName(PackagePath)) == ".package")
            {
                Page1Valid = File.Exists(PackagePath);
            }
            else if (Path.GetFileName(PackagePath).ToUpperInvariant() == "RESOURCE.CFG")
            {
                Page1Valid = File.Exists(PackagePath);
            }
            else
            {
                // Folder case, for example "C:\Game\Data\Client" with a resource.cfg inside. The
                // path becomes "C:\Game\Data\Client\resource.cfg". That assignment re-enters
                // CheckPage1Valid through the setter, takes the resource.cfg branch and saves;
                // this outer call then saves again.
                Page1Valid = File.Exists(Path.Combine(PackagePath, "resource.cfg"));
                if (Page1Valid)
                {
                    PackagePath = Path.Combine(PackagePath, "resource.cfg");
                }
            }

            SaveSettings();
        }

        /// <summary>
        /// Gets the packs.
        /// </summary>
        public ObservableCollection<InstalledGameEntry4> Packs { get; private set; }

        /// <summary>
        /// Gets or sets the selected pack.
        /// </summary>
        public InstalledGameEntry4 SelectedPack
        {
            get
            {
                return _SelectedPack;
            }
            set
            {
                if (_SelectedPack == value)
                {
                    return;
                }
                RaisePropertyChanging("SelectedPack");
                _SelectedPack = value;
                RaisePropertyChanged("SelectedPack");

                // Selecting a pack points PackagePath at the pack's Data\Client folder, which the
                // PackagePath setter validates and may rewrite to the resource.cfg inside it. It
                // then leaves manual mode.
                PackagePath = Path.Combine(SelectedPack.InstallDir, "Data", "Client");
                ManualPath = false;
            }
        }

        private bool _Page1Valid;
        private InstalledGameEntry4 _SelectedPack;

        /// <summary>
        /// Gets or sets a value indicating whether [manual path].
        /// </summary>
        public bool ManualPath
        {
            get
            {
                return _ManualPath;
            }
            set
            {
                if (_ManualPath == value)
                {
                    return;
                }
                RaisePropertyChanging("ManualPath");
                _ManualPath = value;
                RaisePropertyChanged("ManualPath");

                // Leaving manual mode restores the selected pack's folder. Entering manual mode
                // keeps whatever path is already there.
                if (value == false && SelectedPack != null)
                {
                    PackagePath = Path.Combine(SelectedPack.InstallDir, "Data", "Client");
                }

                CheckPage1Valid();
            }
        }

        private bool _ManualPath;

        #endregion

        #region Page 2

        /// <summary>
        /// Installation data read in the constructor. It supplies Packs and the base-game fallback
        /// used by LoadSettings.
        /// </summary>
        InstallationInfo4 Info;

        /// <summary>
        /// Page2s the enter.
        /// </summary>
        public void Page2_Enter()
        {
            // Group and Library are rebuilt on every entry, so coming back to page 2 after
            // changing page 1 reloads resources from the new path.
            Group = new ResourceGroup();
            Library = new GameLibrary();

            if (Path.GetExtension(Path.GetFileName(PackagePath)) == ".package")
            {
                // A single package is added straight to the library, with 0 as the second
                // argument.
                Library.Add(new DBPFPackage(PackagePath), 0);
            }
            else if (Path.GetFileName(PackagePath).ToUpperInvariant() == "RESOURCE.CFG")
            {
                // A resource.cfg is parsed into Group, and each of its entries is added to Library
                // one by one. The folder branch below does the same with the resource.cfg inside
                // the folder.
                Group.AddResourceCFG(PackagePath);
                foreach (ResourceCFGEntry CurEntry in Group.Entries)
                {
                    Library.Add(CurEntry);
                }
            }
            else
            {
                Group.AddResourceCFG(Path.Combine(PackagePath, "resource.cfg"));
                foreach (ResourceCFGEntry CurEntry in Group.Entries)
                {
                    Library.Add(CurEntry);
                }
            }

            // Page 2 stays invalid until a CASP is selected. SelectedItem's setter and
            // UpdateImageAndFlags set it again.
            Page2Valid = false;

            CreateAlphaBrush();

            //Load every CASP resource
            LoadCASPResources();
        }

        /// <summary>
        /// Every CASP found in the library, unfiltered. ApplyFilter derives the visible CASPEntries
        /// from it.
        /// </summary>
        private List<ResourceCASP> CASPMasterEntries;

        /// <summary>
        /// Diffuse texture of the current selection, replaced by each UpdateImageAndFlags call.
        /// </summary>
        private ResourceRLE2 SelectedTexture;

        private void LoadCASPResources()
        {
            // Keeps the index entries whose key type equals this constant. The query is lazy and
            // is only enumerated by the loop below.
            var Results = Library.Index.Entries.Where(i => i.Key.Type == 0x34AEECB);

            RaisePropertyChanging("CASPEntries");
            // The list is emptied first, and bindings are told, so the view shows no stale entries
            // while loading.
            CASPEntries = new ObservableCollection<ResourceCASP>();
            RaisePropertyChanged("CASPEntries");

            CASPMasterEntries = new List<ResourceCASP>();

            foreach (var item in Results)
            {
                CASPMasterEntries.Add(new ResourceCASP(item));
            }
            // The master list must be filled before this call. GenerateFilterLists assigns default
            // filter values, and those setters run ApplyFilter, which reads CASPMasterEntries.
            GenerateFilterLists();

            // A final filter pass is needed on a later entry to page 2. If the default keys
            // already match, their setters return early and never refilter.
            ApplyFilter();
        }

        /// <summary>
        /// Builds the checkerboard brush that is exposed as BackgroundBrush for showing transparent
        /// texture areas.
        /// </summary>
        private void CreateAlphaBrush()
        {
            Rectangle tile = new Rectangle();
            tile.Width = 75;
            tile.Height = 75;

            DrawingBrush checkerBrush = new DrawingBrush();
            // The base is a 50x50 white square that fills the whole tile cell.
            GeometryDrawing whiteSquare = new GeometryDrawing(
                Brushes.White,
                null,
                new RectangleGeometry(new Rect(0, 0, 50, 50))
                );

            // Two 25x25 squares at (0,0) and (25,25) cover opposite quarters of the white base,
            // giving a 2x2 checker cell.
            GeometryGroup checker = new GeometryGroup();
            checker.Children.Add(new RectangleGeometry(new Rect(0, 0, 25, 25)));
            checker.Children.Add(new RectangleGeometry(new Rect(25, 25, 25, 25)));

            // The darker squares use a light-grey-to-grey gradient rather than a flat colour.
            LinearGradientBrush greyBrush = new LinearGradientBrush();
            greyBrush.GradientStops.Add(new GradientStop(Colors.LightGray, 0));
            greyBrush.GradientStops.Add(new GradientStop(Colors.Gray, 1));

            GeometryDrawing blackSquares = new GeometryDrawing(
                greyBrush,
                null,
                checker
                );

            DrawingGroup checkerGroup = new DrawingGroup();
            checkerGroup.Children.Add(whiteSquare);
            checkerGroup.Children.Add(blackSquares);

            checkerBrush.Drawing = checkerGroup;
            // The viewport uses relative units, so each cell covers one eighth of the target's
            // width and height. The pattern therefore repeats eight times in each direction.
            checkerBrush.Viewport = new Rect(0.0, 0.0, 0.125, 0.125);
            checkerBrush.TileMode = TileMode.Tile;

            BackgroundBrush = checkerBrush;
        }

        #region Filters

        /// <summary>
        /// Maps each filter key to the text shown in its drop-down. GenerateFilterLists fills all
        /// three.
        /// </summary>
        public Dictionary<Char, String> AgeFilterList { get; private set; }
        public Dictionary<Char, String> GenderFilterList { get; private set; }
        public Dictionary<String, String> ItemFilterList { get; private set; }

        private bool _AgeFilterEnabled = false;
        public bool AgeFilterEnabled
        {
            get
            {
                return _AgeFilterEnabled;
            }
            set
            {
                if (_AgeFilterEnabled == value)
                {
                    return;
                }
                RaisePropertyChanging("AgeFilterEnabled");
                _AgeFilterEnabled = value;
                RaisePropertyChanged("AgeFilterEnabled");
                ApplyFilter();
            }
        }

        private KeyValuePair<Char, String> _AgeFilterValue;
        public KeyValuePair<Char, String> AgeFilterValue
        {
            get
            {
                return _AgeFilterValue;
            }
            set
            {
                // Only the key is compared, so assigning a pair with the same key and different
                // text is ignored. The same rule applies to the gender and item values.
                if (_AgeFilterValue.Key == value.Key)
                {
                    return;
                }
                RaisePropertyChanging("AgeFilterValue");
                _AgeFilterValue = value;
                RaisePropertyChanged("AgeFilterValue");
                ApplyFilter();
            }
        }

        private bool _GenderFilterEnabled = false;
        public bool GenderFilterEnabled
        {
            get
            {
                return _GenderFilterEnabled;
            }
            set
            {
                if (_GenderFilterEnabled == value)
                {
                    return;
                }
                RaisePropertyChanging("GenderFilterEnabled");
                _GenderFilterEnabled = value;
                RaisePropertyChanged("GenderFilterEnabled");
                ApplyFilter();
            }
        }

        private KeyValuePair<Char, String> _GenderFilterValue;
        public KeyValuePair<Char, String> GenderFilterValue
        {
            get
            {
                return _GenderFilterValue;
            }
            set
            {
                if (_GenderFilterValue.Key == value.Key)
                {
                    return;
                }
                RaisePropertyChanging("GenderFilterValue");
                _GenderFilterValue = value;
                RaisePropertyChanged("GenderFilterValue");
                ApplyFilter();
            }
        }

        private bool _ItemFilterEnabled = false;
        public bool ItemFilterEnabled
        {
            get
            {
                return _ItemFilterEnabled;
            }
            set
            {
                if (_ItemFilterEnabled == value)
                {
                    return;
                }
                RaisePropertyChanging("ItemFilterEnabled");
                _ItemFilterEnabled = value;
                RaisePropertyChanged("ItemFilterEnabled");
                ApplyFilter();
            }
        }

        private KeyValuePair<String, String> _ItemFilterValue;
        public KeyValuePair<String, String> ItemFilterValue
        {
            get
            {
                return _ItemFilterValue;
            }
            set
            {
                if (_ItemFilterValue.Key == value.Key)
                {
                    return;
                }
                RaisePropertyChanging("ItemFilterValue");
                _ItemFilterValue = value;
                RaisePropertyChanged("ItemFilterValue");
                ApplyFilter();
            }
        }

        /// <summary>
        /// An empty string switches the text search off in EntryFilter.
        /// </summary>
        private String _EntrySearchString = "";

        public String EntrySearchString
        {
            get
            {
                return _EntrySearchString;
            }
            set
            {
                if (_EntrySearchString == value)
                {
                    return;
                }
                RaisePropertyChanging("EntrySearchString");
                _EntrySearchString = value;
                RaisePropertyChanged("EntrySearchString");
                ApplyFilter();
            }
        }

        /// <summary>
        /// Counter appended to generated texture names. ProcessOutput resets it, and CopyResource
        /// or the swatch branch increments it for each new key.
        /// </summary>
        private int OutputResourceCount = 0;

        /// <summary>
        /// Rebuilds the three lookup tables with fixed contents and selects a default in each.
        /// Bindings get Changing events before the tables are replaced and Changed events after.
        /// </summary>
        private void GenerateFilterLists()
        {
            RaisePropertyChanging("AgeFilterList");
            RaisePropertyChanging("GenderFilterList");
            RaisePropertyChanging("ItemFilterList");

            AgeFilterList = new Dictionary<char, string>();
            AgeFilterList.Add('c', "Child");
            AgeFilterList.Add('y', "Young Adult");

            GenderFilterList = new Dictionary<char, string>();
            GenderFilterList.Add('u', "Universal");
            GenderFilterList.Add('f', "Female");
            GenderFilterList.Add('m', "Male");

            ItemFilterList = new Dictionary<string, string>();
            ItemFilterList.Add("Acc", "Accessories");
            ItemFilterList.Add("Body", "Full Body");
            ItemFilterList.Add("Bottom", "Bottoms");
            ItemFilterList.Add("FacialHair", "Facial Hair");
            ItemFilterList.Add("Hair", "Hair");
            ItemFilterList.Add("Hat", "Hats");
            ItemFilterList.Add("Makeup", "Makeup");
            ItemFilterList.Add("SkinDetail", "Skin Details");
            ItemFilterList.Add("Shoes", "Shoes");
            ItemFilterList.Add("Tattoo", "Tattoos");
            ItemFilterList.Add("Top", "Tops");

            RaisePropertyChanged("AgeFilterList");
            RaisePropertyChanged("GenderFilterList");
            RaisePropertyChanged("ItemFilterList");

            // Default selections are young adult, female and full body. Each setter runs
            // ApplyFilter when its key changes, but the filters have no effect until their Enabled
            // flags are set.
            AgeFilterValue = new KeyValuePair<char, string>('y', "Young Adult");
            GenderFilterValue = new KeyValuePair<char, string>('f', "Female");
            ItemFilterValue = new KeyValuePair<string, string>("Body", "Full Body");
        }

        /// <summary>
        /// Reads the CASP name by position: character 0 is matched to the age key, character 1 to
        /// the gender key, and the rest must start with the item key. With all filters on at y, f
        /// and Body, "yfBodyDress" passes and "ymBodyDress" fails the gender test.
        /// </summary>
        private bool EntryFilter(ResourceCASP Entry)
        {
            if (EntrySearchString != "")
            {
                // The search is a case-insensitive substring match. The age and gender tests below
                // compare single characters case-sensitively.
                if (!Entry.Name.ToLower().Contains(EntrySearchString.ToLower()))
                {
                    return false;
                }
            }

            if (AgeFilterEnabled)
            {
                if (Entry.Name[0] != AgeFilterValue.Key)
                {
                    return false;
                }
            }

            if (GenderFilterEnabled)
            {
                if (Entry.Name[1] != GenderFilterValue.Key)
                {
                    return false;
                }
            }

            if (ItemFilterEnabled)
            {
                // Both sides are lower-cased, so the key "Body" matches "yfbodydress".
                String item = Entry.Name.Substring(2).ToLower();
                if (!item.StartsWith(ItemFilterValue.Key.ToLower()))
                {
                    return false;
                }
            }

            return true;
        }

        private void ApplyFilter()
        {
            // Entries are sorted by name first and then filtered. The query is lazy and runs in
            // the loop below.
            IEnumerable<ResourceCASP> results = CASPMasterEntries.OrderBy(i => i.Name).Where(i => EntryFilter(i));

            List<ResourceCASP> items = new List<ResourceCASP>();

            RaisePropertyChanging("CASPEntries");
            foreach (var item in results)
            {
                items.Add(item);
            }
            // A new collection replaces the old one instead of being edited in place. The
            // surrounding events make bindings re-read CASPEntries.
            CASPEntries = new ObservableCollection<ResourceCASP>(items);
            RaisePropertyChanged("CASPEntries");
        }

        #endregion

        public ObservableCollection<ResourceCASP> CASPEntries { get; private set; }

        private String _SelectedItemName = "";
        public String SelectedItemName
        {
            get
            {
                return _SelectedItemName;
            }
            set
            {
                if (_SelectedItemName == value)
                {
                    return;
                }
                RaisePropertyChanging(SelectedItemNamePropertyName);
                _SelectedItemName = value;
                RaisePropertyChanged(SelectedItemNamePropertyName);
            }
        }

        private ResourceCASP _SelectedItem = null;
        public ResourceCASP SelectedItem
        {
            get
            {
                return _SelectedItem;
            }
            set
            {
                if (_SelectedItem == value)
                {
                    return;
                }
                RaisePropertyChanging(SelectedItemPropertyName);
                _SelectedItem = value;
                RaisePropertyChanged(SelectedItemPropertyName);

                // Images and the displayed fields are refreshed first, then page validity is
                // checked, then Flags is rebuilt from the new selection.
                UpdateImageAndFlags();

                CheckPage2Valid();

                SetupFlags(SelectedItem);
            }
        }

        /// <summary>
        /// Needs called externally to cause the Flags to update on the Page2 and Page3 VM
        /// </summary>
        public void SetupFlags(ResourceCASP Entry)
        {
            // Flags is replaced in content only, not by reference, so these events tell bindings
            // to re-read it. NewItem's setter calls this too.
            RaisePropertyChanging("Flags");
            UpdateFlags(Entry);
            RaisePropertyChanged("Flags");
        }
        
        private BitmapSource _SelectedImage = null;
        public BitmapSource SelectedImage
        {
            get
            {
                return _SelectedImage;
            }
            set
            {
                if (_SelectedImage == value)
                {
                    return;
                }
                RaisePropertyChanging(SelectedImagePropertyName);
                _SelectedImage = value;
                RaisePropertyChanged(SelectedImagePropertyName);
            }
        }

        private BitmapSource _SwatchImage = null;
        public BitmapSource SwatchImage
        {
            get
            {
                return _SwatchImage;
            }
            set
            {
                if (_SwatchImage == value)
                {
                    return;
                }
                RaisePropertyChanging("SwatchImage");
                _SwatchImage = value;
                RaisePropertyChanged("SwatchImage");
            }
        }

        /// <summary>
        /// The field starts Hidden, but the constructor sets it to Visible.
        /// </summary>
        private Visibility _SwatchImageVisible = Visibility.Hidden;
        public Visibility SwatchImageVisible
        {
            get
            {
                return _SwatchImageVisible;
            }
            set
            {
                if (_SwatchImageVisible == value)
                {
                    return;
                }
                RaisePropertyChanging("SwatchImageVisible");
                // SwatchBlockVisible is computed from this value, so its events are raised
                // alongside.
                RaisePropertyChanging("SwatchBlockVisible");
                _SwatchImageVisible = value;
                RaisePropertyChanged("SwatchImageVisible");
                RaisePropertyChanged("SwatchBlockVisible");
            }
        }

        public Visibility SwatchBlockVisible
        {
            get
            {
                // Blocks are collapsed only while the swatch image is Visible. Both Hidden and
                // Collapsed on the image make the blocks show.
                if (SwatchImageVisible == Visibility.Visible)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        private ObservableCollection<Brush> _SwatchBlockColors;
        public ObservableCollection<Brush> SwatchBlockColors
        {
            get
            {
                return _SwatchBlockColors;
            }
            private set
            {
                if (_SwatchBlockColors == value)
                {
                    return;
                }
                RaisePropertyChanging("SwatchBlockColors");
                _SwatchBlockColors = value;
                RaisePropertyChanged("SwatchBlockColors");
            }
        }

        private ObservableCollection<Visibility> _SwatchSubBlockVisible;
        public ObservableCollection<Visibility> SwatchSubBlockVisible
        {
            get
            {
                return _SwatchSubBlockVisible;
            }
            private set
            {
                if (_SwatchSubBlockVisible == value)
                {
                    return;
                }
                RaisePropertyChanging("SwatchSubBlockVisible");
                _SwatchSubBlockVisible = value;
                RaisePropertyChanged("SwatchSubBlockVisible");
            }
        }

        private DrawingBrush _BackgroundBrush;

        /// <summary>
        /// Sets and gets the BackgroundBrush property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public DrawingBrush BackgroundBrush
        {
            get
            {
                return _BackgroundBrush;
            }

            private set
            {
                if (_BackgroundBrush == value)
                {
                    return;
                }

                RaisePropertyChanging(BackgroundBrushPropertyName);
                _BackgroundBrush = value;
                RaisePropertyChanged(BackgroundBrushPropertyName);
            }
        }

        private GameLibrary Library;

        private bool _Page2Valid;
        public bool Page2Valid
        {
            get
            {
                return _Page2Valid;
            }
            set
            {
                if (_Page2Valid == value)
                {
                    return;
                }
                RaisePropertyChanging("Page2Valid");
                _Page2Valid = value;
                RaisePropertyChanged("Page2Valid");
            }
        }

        private bool _DefaultReplacement;
        public bool DefaultReplacement
        {
            get
            {
                return _DefaultReplacement;
            }
            set
            {
                if (_DefaultReplacement == value)
                {
                    return;
                }
                // AllowUniqueName and UniqueName both depend on this flag, so their events are
                // raised with it.
                RaisePropertyChanging("AllowUniqueName");
                RaisePropertyChanging("DefaultReplacement");
                RaisePropertyChanging("UniqueName");
                _DefaultReplacement = value;
                RaisePropertyChanged("AllowUniqueName");
                RaisePropertyChanged("DefaultReplacement");
                RaisePropertyChanged("UniqueName");
            }
        }

        private void CheckPage2Valid()
        {
            // Page 2 is valid exactly when a CASP is selected.
            if (SelectedItem != null)
            {
                Page2Valid = true;
                return;
            }
            Page2Valid = false;
        }

        private ResourceGroup Group;

        private String GetFullColorFromCode(byte Code)
        {
            // For example, 0x1E gives "Blonde [0x1e]" and an unlisted code such as 0x01 gives
            // "Other/Unknown [0x01]".
            return String.Format("{0} [0x{1:x2}]", GetColorFromCode(Code), Code);
        }

        private String GetColorFromCode(byte Code)
        {
            switch (Code)
            {
                case 0:
                    return "Nude";

                case 5:
                    return "Black";

                case 0x0A:
                    return "Brown";

                case 0x11:
                    return "Red";

                case 0x14:
                    return "Auburn";

                case 0x19:
                    return "Orange";

                case 0x1E:
                    return "Blonde";

                case 0x23:
                    return "Dirty Blonde";

                case 0x28:
                    return "Platinum";

                case 0x2D:
                    return "White";

                case 0x32:
                    return "Gray";

                case 0x37:
                    return "Purple Pastel";

                case 0x3C:
                    return "Hot Pink";

                case 0x46:
                    return "Dark Blue";

                case 0x4B:
                    return "Turquoise";

                case 0x50:
                    return "Green";

                case 0x55:
                    return "Brown Salt/Pepper";

                case 0x5A:
                    return "Black Salt/Pepper";

                default:
                    return "Other/Unknown";
            }
        }

        private void UpdateImageAndFlags()
        {
            // Every display property here reads SelectedItem directly and has no setter of its
            // own. The method therefore brackets its work with change events for all of them.
            RaisePropertyChanging("OutfitID");
            RaisePropertyChanging("OutfitIDString");
            RaisePropertyChanging("ColorCode");
            RaisePropertyChanging("ColorString");
            RaisePropertyChanging("SwatchIndex");
            RaisePropertyChanging("SwatchString");
            RaisePropertyChanging("SwatchImage");
            RaisePropertyChanging("UnknownString");

            if (SelectedItem != null)
            {
                TGI_Key DiffuseKey = SelectedItem.DiffuseKey.Value;

                // Image-swatch case: the thumbnail key is valid, so that resource is decoded as
                // DXT1 and shown in place of the colour blocks.
                if (SelectedItem.VariantThumbKey.Value != TGI_Key.Invalid)
                {
                    TGI_Key swatchKey = SelectedItem.VariantThumbKey.Value;
                    ResourceDDS swatch = new ResourceDDS(GetResource(swatchKey));
                    Stream output = swatch.ToDDS();
                    // Decompression starts after the first 128 bytes of the DDS stream: the 4-byte
                    // magic number plus the 124-byte DDS header.
                    output.Position = 128;
                    byte[] image = Microsoft.Xna.Framework.Graphics.DxtUtil.DecompressDxt1(output, swatch.Width, swatch.Height);
                    // Swaps bytes 0 and 2 of each 4-byte pixel so the decoded data has the
                    // blue-first order that PixelFormats.Bgra32 expects.
                    for (int i = 0; i < image.Length; i += 4)
                    {
                        byte tmp = image[i];
                        image[i] = image[i + 2];
                        image[i + 2] = tmp;
                    }
                    // The stride is width × 4 bytes, one Bgra32 pixel per 4 bytes, and the DPI is
                    // fixed at 300 on both axes.
                    SwatchImage = BitmapSource.Create(swatch.Width, swatch.Height, 300, 300, PixelFormats.Bgra32, null, image, (swatch.Width) * 4);
                    SwatchImageVisible = Visibility.Visible;
                }
                else
                {
                    SwatchImageVisible = Visibility.Hidden;
                    // Solid-swatch case: up to three colour blocks are shown. Slots beyond
                    // SwatchColors.Count are collapsed, so two colours show blocks 0 and 1 and
                    // collapse block 2.
                    for (int i = 0; i < 3; i++)
                    {
                        if (i < SelectedItem.SwatchColors.Count)
                        {
                            uint SourceColor = SelectedItem.SwatchColors[i];

                            Color tmpColor = new Color();
                            // Colours are packed as ARGB in a uint. For example, 0xFFFF0000 gives
                            // A=255, R=255, G=0, B=0, which is opaque red.
                            tmpColor.B = (byte)((SourceColor & 0xFF));
                            tmpColor.G = (byte)((SourceColor & 0xFF00) >> 8);
                            tmpColor.R = (byte)((SourceColor & 0xFF0000) >> 16);
                            tmpColor.A = (byte)((SourceColor & 0xFF000000) >> 24);

                            SwatchBlockColors[i] = new SolidColorBrush(tmpColor);
                            SwatchSubBlockVisible[i] = Visibility.Visible;
                        }
                        else
                        {
                            SwatchSubBlockVisible[i] = Visibility.Collapsed;
                        }
                    }
                }

                // The diffuse texture is always decoded, in both swatch cases, as DXT5 after
                // ToDDS, with the same header skip and channel swap as the swatch.
                SelectedTexture = new ResourceRLE2(GetResource(DiffuseKey));
                Stream texture = SelectedTexture.ToDDS();
                texture.Position = 128;
                byte[] image2 = Microsoft.Xna.Framework.Graphics.DxtUtil.DecompressDxt5(texture, SelectedTexture.Width, SelectedTexture.Height);
                for (int i = 0; i < image2.Length; i += 4)
                {
                    byte tmp = image2[i];
                    image2[i] = image2[i + 2];
                    image2[i + 2] = tmp;
                }
                SelectedImage = BitmapSource.Create(SelectedTexture.Width, SelectedTexture.Height, 300, 300, PixelFormats.Bgra32, null, image2, (SelectedTexture.Width) * 4);

                Page2Valid = true;
            }
            else
            {
                Page2Valid = false;
                SwatchImage = null;
                SelectedImage = null;
            }

            RaisePropertyChanged("OutfitID");
            RaisePropertyChanged("OutfitIDString");
            RaisePropertyChanged("ColorCode");
            RaisePropertyChanged("ColorString");
            RaisePropertyChanged("SwatchIndex");
            RaisePropertyChanged("SwatchString");
            RaisePropertyChanged("SwatchImage");
            RaisePropertyChanged("UnknownString");
        }

        /// <summary>
        /// Returns the first index entry whose key equals Key. LINQ First throws
        /// InvalidOperationException when nothing matches.
        /// </summary>
        private ResourceEntry GetResource(TGI_Key Key)
        {
            return Library.Index.Entries.Where(i => i.Key == Key).First();
        }

        /// <summary>
        /// Gets the unknown string.
        /// </summary>
        /// <value>
        /// The unknown string.
        /// </value>
        public String UnknownString
        {
            get
            {
                if (SelectedItem != null)
                {
                    // The arguments are used out of order: CASPVersion appears first through {1}
                    // and Unknown1 second through {0}, both in lower-case hex.
                    return string.Format("Version [{1:x}] Unknown: [{0:x}]", SelectedItem.Unknown1, SelectedItem.CASPVersion);
                }
                return "Version: [] Unknown: [ ]";
            }
        }

        /// <summary>
        /// Gets or sets the outfit ID.
        /// </summary>
        /// <value>
        /// The outfit ID.
        /// </value>
        public uint OutfitID
        {
            get
            {
                if (SelectedItem != null)
                {
                    return SelectedItem.PrototypeID;
                }

                return 0;
            }
            // Writes straight into SelectedItem, not NewItem. Nothing happens without a selection
            // or when the value is unchanged.
            set
            {
                if (SelectedItem == null)
                {
                    return;
                }
                if (SelectedItem.PrototypeID == value)
                {
                    return;
                }

                RaisePropertyChanging("OutfitID");
                RaisePropertyChanging("OutfitIDString");

                SelectedItem.PrototypeID = value;

                RaisePropertyChanged("OutfitID");
                RaisePropertyChanged("OutfitIDString");
            }
        }

        /// <summary>
        /// Gets the outfit ID string.
        /// </summary>
        /// <value>
        /// The outfit ID string.
        /// </value>
        public String OutfitIDString
        {
            get
            {
                // The x4 format pads to at least four hex digits, so 0x2A shows as "Prototype ID:
                // [0x002a]".
                return String.Format("Prototype ID: [0x{0:x4}]", OutfitID);
            }
        }

        /// <summary>
        /// Gets the swatch index.
        /// </summary>
        public byte SwatchIndex
        {
            get
            {
                if (SelectedItem != null)
                {
                    // Position of the thumbnail key in the CASP's key table. 0 is shown as a solid
                    // swatch by SwatchString.
                    return SelectedItem.VariantThumbKey.Index;
                }
                return 0;
            }
        }

        /// <summary>
        /// Gets the swatch string.
        /// </summary>
        public String SwatchString
        {
            get
            {
                if (SwatchIndex == 0)
                {
                    return "Solid Swatch";
                }
                return String.Format("Image Swatch #{0}", SwatchIndex);
            }
        }

        private void CopyResource(DBPFPackageBuilder Output, TGI_KeyIndex KeyIndex, bool DefRepl = false)
        {
            // Index 0 means the item has no resource of this kind, so nothing is copied and the
            // counter does not advance.
            if (KeyIndex.Index == 0)
            {
                return;
            }

            ResourceEntry curRes = GetResource(KeyIndex.Value);

            bool Shareable = true;
            if (KeyIndex.Value.Type == 0xB2D882) //0xB2D882 == _IMG
            {
                Shareable = false;
            }
            // Type and group are kept. The instance is the FNV-64 hash of "<name>_texture<n>",
            // where n is the counter before it is incremented; the first copy for "Me_item" hashes
            // "Me_item_texture0".
            TGI_Key curKey = new TGI_Key(KeyIndex.Value.Type, KeyIndex.Value.Group, FNV.FNV64(String.Format("{0}_texture{1}", NewItem.Name, OutputResourceCount++)), Shareable);

            // The stored stream is copied and recompressed with the same compression value the
            // source entry had.
            ResourceEntry newRes = new ResourceEntry(curRes.GetStream(false), curKey);
            newRes.Compress(curRes.CompressionValue);
            Output.AddResource(newRes);
            // Repointing KeyIndex at the new key makes the CASP written at the end reference the
            // copy.
            KeyIndex.Value = curKey;
        }

        /// <summary>
        /// Writes NewItem and its texture resources into a new package at FileName. The textures
        /// are copied first, each repointed to a fresh key, and the CASP is serialized last so it
        /// carries those keys.
        /// </summary>
        private void ProcessOutput(String FileName)
        {
            DBPFPackageBuilder Output = new DBPFPackageBuilder(FileName, false);

            TGI_Key FinalKey;
            TGI_Key OrigKey;
            // Default replacement reuses the original CASP key, so the new package carries the
            // same key. Otherwise the item is renamed to UniqueName and keyed by the FNV-64 hash
            // of that name.
            if (DefaultReplacement)
            {
                OrigKey = _OrigItem.Key;
                FinalKey = OrigKey;
            }
            else
            {
                NewItem.Name = UniqueName;
                OrigKey = new TGI_Key(NewItem.Key.Type, NewItem.Key.Group, FNV.FNV64(NewItem.Name), true);
                FinalKey = OrigKey;
            }

            // The counter is reset so each save numbers its textures from 0. With all five
            // references present, they become _texture0 to _texture4 in the order below.
            OutputResourceCount = 0;

            CopyResource(Output, NewItem.BuffResKey, DefaultReplacement);
            CopyResource(Output, NewItem.DiffuseKey, DefaultReplacement);
            CopyResource(Output, NewItem.ShadowKey, DefaultReplacement);
            CopyResource(Output, NewItem.NormalMapKey, DefaultReplacement);
            CopyResource(Output, NewItem.SpecularMapKey, DefaultReplacement);

            if (HasImageSwatch)
            {
                if (ReplaceSwatch) // Add Default to get around bug in DDS swatch image
                {
                    // A new key is appended to the item's key table, and VariantThumbKey is
                    // pointed at its position. The position is cast to byte, so it must stay below
                    // 256. default_swatch.dds is then added under that key, zlib-compressed.
                    TGI_Key curKey = new TGI_Key(0xB2D882, 0, FNV.FNV64(string.Format("{0}_texture{1}", NewItem.Name, OutputResourceCount++)), false);

                    int index = NewItem.keyTable.Data.Count;
                    NewItem.keyTable.Data.Add(curKey);
                    NewItem.VariantThumbKey.Index = (byte)index;

                    MemoryStream ms = new MemoryStream(File.ReadAllBytes("Images/default_swatch.dds"));

                    ResourceEntry newRes = new ResourceEntry(ms, curKey);
                    newRes.Compress(ResourceEntry.ZLib);
                    Output.AddResource(newRes);
                }
                else
                {
                    CopyResource(Output, NewItem.VariantThumbKey, DefaultReplacement);
                }
            }
            else
            {
                // Without an image swatch, the thumbnail reference is set to index 0, which
                // SwatchIndex and CopyResource both treat as none.
                NewItem.VariantThumbKey.Index = 0;
            }

            // Update runs after every key rewrite and just before the CASP is serialized.
            NewItem.Update();

            // The CASP itself is added last, zlib-compressed, under FinalKey.
            ResourceEntry CASP = new ResourceEntry(NewItem.GetStream(false), FinalKey);
            CASP.Compress(ResourceEntry.ZLib);
            Output.AddResource(CASP);

            Output.Close();
        }

        /// <summary>
        /// Walks _OrigItem's whole key table and copies every entry of the three listed types. By
        /// contrast, ProcessOutput copies only the five named references.
        /// </summary>
        private void ProcessOutput_OLD(String FileName)
        {
            DBPFPackageBuilder Output = new DBPFPackageBuilder(FileName, false);

            ResourceEntry Item, NewEntry;
            TGI_Key FinalKey;
            TGI_Key OrigKey;
            int output = 0;
            if (DefaultReplacement)
            {
                OrigKey = _OrigItem.Key;
                FinalKey = OrigKey;
            }
            else
            {
                NewItem.Name = UniqueName;
                OrigKey = new TGI_Key(NewItem.Key.Type, NewItem.Key.Group, FNV.FNV64(NewItem.Name), true);
                FinalKey = OrigKey;
            }

            for (int i = 0; i < _OrigItem.keyTable.Data.Count; i++)
            {
                TGI_Key curKey = _OrigItem.keyTable.Data[i];
                // For image keys, a non-default copy gets an instance hashed from the bare item
                // name with no counter. Its content is converted through ResourceDDS.ToDDS before
                // compression.
                if (curKey.Type == 0xB2D882) //DDS Images
                {
                    Item = GetResource(curKey);

                    if (DefaultReplacement)
                    {
                        OrigKey = Item.Key;
                    }
                    else
                    {
                        OrigKey = new TGI_Key(curKey.Type, curKey.Group, FNV.FNV64(NewItem.Name), true);
                    }

                    NewEntry = new ResourceEntry(Item.GetStream(false), OrigKey);
                    NewEntry.ChangeStream(new ResourceDDS(Item).ToDDS());
                    NewEntry.Compress(ResourceEntry.ZLib);
                    Output.AddResource(NewEntry);
                    NewItem.keyTable.Data[i] = OrigKey;
                }
                else if (curKey.Type == 0x3453CF95) // RLE2 Shadow Maps
                {
                    Item = GetResource(curKey);

                    if (DefaultReplacement)
                    {
                        OrigKey = Item.Key;
                    }
                    else
                    {
                        // Shadow-map and texture copies share the local output counter, so their
                        // names are numbered in key-table order.
                        OrigKey = new TGI_Key(curKey.Type, curKey.Group, FNV.FNV64(string.Format("{0}_texture{1}", NewItem.Name, output++)), true);
                    }

                    NewEntry = new ResourceEntry(Item.GetStream(false), OrigKey);
                    NewEntry.Compress(ResourceEntry.ZLib);
                    Output.AddResource(NewEntry);
                    NewItem.keyTable.Data[i] = OrigKey;
                }
                else if (curKey.Type == 0xBA856C78) // RLE2 Textures
                {
                    Item = GetResource(curKey);

                    if (DefaultReplacement)
                    {
                        OrigKey = Item.Key;
                    }
                    else
                    {
                        OrigKey = new TGI_Key(curKey.Type, curKey.Group, FNV.FNV64(string.Format("{0}_texture{1}", NewItem.Name, output++)), true);
                    }

                    NewEntry = new ResourceEntry(Item.GetStream(false), OrigKey);
                    NewEntry.Compress(ResourceEntry.ZLib);
                    Output.AddResource(NewEntry);
                    NewItem.keyTable.Data[i] = OrigKey;
                }
            }

            if (!HasImageSwatch)
            {
                NewItem.VariantThumbKey.Index = 0;
            }

            NewItem.Update();

            NewEntry = new ResourceEntry(NewItem.GetStream(false), FinalKey);
            NewEntry.Compress(ResourceEntry.ZLib);
            Output.AddResource(NewEntry);

            Output.Close();
        }
        #endregion

        #region Page 3

        public void Page3_Enter()
        {
            // Page 3 must be entered after a selection exists, because the item is cloned from
            // SelectedItem and UniqueName is built from SelectedItem.Name.
            CreateColorFilterCodes();

            Page3Valid = false;

            // The NewItem setter keeps the assigned object as _OrigItem and wraps it in another
            // new ResourceCASP as _NewItem. It also rebuilds Flags, validates page 3 and sets
            // IsEdited.
            NewItem = new ResourceCASP(SelectedItem);
            RaisePropertyChanging("NewItem");

            RaisePropertyChanging("ColorFilterValue");
            RaisePropertyChanging("ColorFilterCodes");
            RaisePropertyChanging("Color1");
            RaisePropertyChanging("Color2");
            RaisePropertyChanging("Color3");
            RaisePropertyChanging("Has1Colors");
            RaisePropertyChanging("Has2Colors");
            RaisePropertyChanging("Has3Colors");

            // This value is stored only when AllowUniqueName is true. For example, creator "Me"
            // and item "yfBodyDress" give "Me_yfBodyDress".
            UniqueName = CreatorName + "_" + SelectedItem.Name;

            HasImageSwatch = (NewItem.VariantThumbKey.Value != TGI_Key.Invalid);
            // Cleared so a swatch added on an earlier visit is not embedded again unless AddSwatch
            // runs anew.
            ReplaceSwatch = false;
            
            RaisePropertyChanged("NewItem");

            RaisePropertyChanged("ColorFilterValue");
            RaisePropertyChanged("ColorFilterCodes");
            RaisePropertyChanged("Color1");
            RaisePropertyChanged("Color2");
            RaisePropertyChanged("Color3");
            RaisePropertyChanged("Has1Colors");
            RaisePropertyChanged("Has2Colors");
            RaisePropertyChanged("Has3Colors");
        }

        public void Finish_Wizard()
        {
            // The save dialog appears only while there are unsaved edits. IsEdited starts true, so
            // the first finish always asks.
            if (IsEdited)
            {
                Save_As();
            }
        }
        
        public void Save_As()
        {
            Microsoft.Win32.SaveFileDialog Saver = new Microsoft.Win32.SaveFileDialog();

            Saver.FileName = UniqueName + ".package";
            Saver.DefaultExt = ".package";
            Saver.Filter = "The Sims 4 Packages (.package)|*.package";

            Boolean? result = Saver.ShowDialog();

            // ShowDialog returns false or null when cancelled. Only true writes the package and
            // clears IsEdited.
            if ((result == true) && (result != null))
            {
                this.ProcessOutput(Saver.FileName);
                IsEdited = false;
            }
        }

        private bool _IsEdited = true;
        public bool IsEdited
        {
            get
            {
                return _IsEdited;
            }
            set
            {
                if (_IsEdited == value)
                {
                    return;
                }
                RaisePropertyChanging("IsEdited");
                _IsEdited = value;
                RaisePropertyChanged("IsEdited");
            }
        }

        public bool ShowRemoveButton
        {
            get
            {
                return HasImageSwatch;
            }
        }

        public bool ShowAddButton
        {
            get
            {
                return !HasImageSwatch;
            }
        }

        private bool _HasImageSwatch = false;
        public bool HasImageSwatch
        {
            get
            {
                return _HasImageSwatch;
            }
            set
            {
                if (_HasImageSwatch == value)
                {
                    return;
                }
                // ShowAddButton and ShowRemoveButton are derived from this flag, so their events
                // are raised with it.
                RaisePropertyChanging("HasImageSwatch");
                RaisePropertyChanging("ShowAddButton");
                RaisePropertyChanging("ShowRemoveButton");
                _HasImageSwatch = value;
                RaisePropertyChanged("HasImageSwatch");
                RaisePropertyChanged("ShowAddButton");
                RaisePropertyChanged("ShowRemoveButton");

                // Any change of swatch kind counts as an unsaved edit for Finish_Wizard.
                IsEdited = true;
            }
        }

        public void AddSwatch()
        {
            HasImageSwatch = true;
            // ReplaceSwatch makes ProcessOutput embed the same default_swatch.dds file that is
            // previewed here.
            ReplaceSwatch = true;

            // The relative path resolves against the process's current directory.
            MemoryStream image = new MemoryStream(File.ReadAllBytes("Images/default_swatch.dds"));
            image.Position = 128;
            // The preview is decoded as 32x32 DXT1 after the 128-byte header, and the stride is
            // 128 = 32 × 4 bytes.
            byte[] output = Microsoft.Xna.Framework.Graphics.DxtUtil.DecompressDxt1(image, 32, 32);
            for (int i = 0; i < output.Length; i += 4)
            {
                byte tmp = output[i];
                output[i] = output[i + 2];
                output[i + 2] = tmp;
            }

            SwatchImage = BitmapSource.Create(32, 32, 300, 300, PixelFormats.Bgra32, null, output, 128);
            SwatchImageVisible = Visibility.Visible;
        }

        public void RemoveSwatch()
        {
            // With the flag false, ProcessOutput sets the thumbnail index to 0 and ignores
            // ReplaceSwatch.
            HasImageSwatch = false;
            SwatchImage = null;
            SwatchImageVisible = Visibility.Hidden;
        }

        private string _UniqueName = null;
        public string UniqueName
        {
            get
            {
                // When renaming is allowed, the first read defaults to NewItem.Name and that value
                // is kept. Under default replacement, reads always return NewItem's own name and
                // the setter ignores writes.
                if (AllowUniqueName)
                {
                    if ((_UniqueName == null) && (NewItem != null))
                    {
                        _UniqueName = NewItem.Name;
                    }
                    return _UniqueName;
                }
                else
                {
                    if (NewItem != null)
                    {
                        return NewItem.Name;
                    }
                    return null;
                }
            }
            set
            {
                if (AllowUniqueName)
                {
                    if (_UniqueName == value)
                    {
                        return;
                    }
                    RaisePropertyChanging("UniqueName");
                    _UniqueName = value;
                    RaisePropertyChanged("UniqueName");

                    // Any accepted rename counts as an unsaved edit.
                    IsEdited = true;
                }
            }
        }

        public bool AllowUniqueName
        {
            get
            {
                return !DefaultReplacement;
            }
        }

        private ResourceCASP _OrigItem = null;

        private ResourceCASP _NewItem = null;
        public ResourceCASP NewItem
        {
            get
            {
                return _NewItem;
            }
            set
            {
                if (_NewItem == value)
                {
                    return;
                }
                RaisePropertyChanging("NewItem");
                // The assigned object becomes _OrigItem, whose key default replacement reuses. The
                // bound NewItem is a further ResourceCASP built from it.
                _OrigItem = value;
                _NewItem = new ResourceCASP(value);
                RaisePropertyChanged("NewItem");

                SetupFlags(NewItem);

                CheckPage3Valid();

                IsEdited = true;
            }
        }

        private bool _Page3Valid;
        public bool Page3Valid
        {
            get
            {
                return _Page3Valid;
            }
            set
            {
                if (_Page3Valid == value)
                {
                    return;
                }
                RaisePropertyChanging("Page3Valid");
                _Page3Valid = value;
                RaisePropertyChanged("Page3Valid");
            }
        }

        private void CheckPage3Valid()
        {
            // Page 3 is valid exactly when NewItem is set.
            if (NewItem != null)
            {
                Page3Valid = true;
                return;
            }
            Page3Valid = false;
        }

        #region Color Filter Codes

        private Dictionary<Byte, String> _ColorFilterCodes;

        public Dictionary<Byte, String> ColorFilterCodes
        {
            get
            {
                return _ColorFilterCodes;
            }
            private set
            {
                // This setter always raises events, even when the same dictionary is assigned
                // again.
                RaisePropertyChanging("ColorFilterCodes");
                _ColorFilterCodes = value;
                RaisePropertyChanged("ColorFilterCodes");
            }
        }

        private void CreateColorFilterCodes()
        {
            // The new dictionary is assigned first, filled in place, and then announced again. Its
            // codes match those in GetColorFromCode, though code 0x00 has a longer label here.
            ColorFilterCodes = new Dictionary<byte, string>();
            RaisePropertyChanging("ColorFilterCodes");

            ColorFilterCodes.Add(0x00, "None/Nude (Choose for Clothing)");
            ColorFilterCodes.Add(0x05, "Black");
            ColorFilterCodes.Add(0x0A, "Brown");
            ColorFilterCodes.Add(0x11, "Red");
            ColorFilterCodes.Add(0x14, "Auburn");
            ColorFilterCodes.Add(0x19, "Orange");
            ColorFilterCodes.Add(0x1E, "Blonde");
            ColorFilterCodes.Add(0x23, "Dirty Blonde");
            ColorFilterCodes.Add(0x28, "Platinum");
            ColorFilterCodes.Add(0x2D, "White");
            ColorFilterCodes.Add(0x32, "Gray");
            ColorFilterCodes.Add(0x37, "Purple Pastel");
            ColorFilterCodes.Add(0x3C, "Hot Pink");
            ColorFilterCodes.Add(0x46, "Dark Blue");
            ColorFilterCodes.Add(0x4B, "Turquoise");
            ColorFilterCodes.Add(0x50, "Green");
            ColorFilterCodes.Add(0x55, "Brown Salt/Pepper");
            ColorFilterCodes.Add(0x5A, "Black Salt/Pepper");
            RaisePropertyChanged("ColorFilterCodes");
        }

        #endregion

        #region Colors

        public bool Has2Colors
        {
            get
            {
                if (NewItem == null)
                {
                    return false;
                }
                // Two colours are present when there are two or more, so this stays true while a
                // third exists.
                if (NewItem.SwatchColors.Count > 1)
                {
                    return true;
                }
                return false;
            }
            set
            {
                if (NewItem == null)
                {
                    return;
                }
                RaisePropertyChanging("Has2Colors");
                RaisePropertyChanging("Has3Colors");
                RaisePropertyChanging("Color2");
                RaisePropertyChanging("Color3");

                // Turning this on adds opaque red 0xFFFF0000, but only when exactly one colour
                // exists. Turning it off trims the list to the first colour, which also removes a
                // third, hence the Has3Colors and Color3 events.
                if (value)
                {
                    if (NewItem.SwatchColors.Count == 1)
                    {
                        NewItem.SwatchColors.Add(0xFFFF0000);
                    }
                }
                else
                {
                    while (NewItem.SwatchColors.Count > 1)
                    {
                        NewItem.SwatchColors.RemoveAt(1);
                    }
                }
                RaisePropertyChanged("Has2Colors");
                RaisePropertyChanged("Has3Colors");
                RaisePropertyChanged("Color2");
                RaisePropertyChanged("Color3");
            }
        }

        public bool Has3Colors
        {
            get
            {
                if (NewItem == null)
                {
                    return false;
                }
                if (NewItem.SwatchColors.Count > 2)
                {
                    return true;
                }
                return false;
            }
            set
            {
                if (NewItem == null)
                {
                    return;
                }
                RaisePropertyChanging("Has3Colors");
                RaisePropertyChanging("Color3");
                // A third colour is added only when exactly two exist, and removed only when
                // exactly three exist.
                if (value)
                {
                    if (NewItem.SwatchColors.Count == 2)
                    {
                        NewItem.SwatchColors.Add(0xFFFF0000);
                    }
                }
                else
                {
                    if (NewItem.SwatchColors.Count == 3)
                    {
                        NewItem.SwatchColors.RemoveAt(2);
                    }
                }
                RaisePropertyChanged("Has3Colors");
                RaisePropertyChanged("Color3");
            }
        }

        /// <summary>
        /// Unpacks an ARGB uint into a WPF Color. DecodeColor is its inverse.
        /// </summary>
        private Color GenerateColor(uint SourceColor)
        {
            Color Target = new Color();

            Target.B = (byte)(SourceColor & 0xFF);
            Target.G = (byte)((SourceColor & 0xFF00) >> 8);
            Target.R = (byte)((SourceColor & 0xFF0000) >> 16);
            Target.A = (byte)((SourceColor & 0xFF000000) >> 24);

            return Target;
        }

        private uint DecodeColor(Color source)
        {
            // The shifts are summed as int, so an alpha of 0x80 or more wraps negative. The uint
            // cast in the default unchecked context restores the bit pattern, so A=255, R=0x12,
            // G=0x34, B=0x56 gives 0xFF123456.
            return (uint)((source.A << 24) + (source.R << 16) + (source.G << 8) + source.B);
        }

        public Color Color1
        {
            get
            {
                if (NewItem == null)
                {
                    // Beige is the placeholder shown when there is no item or no colour in that
                    // slot.
                    return Colors.Beige;
                }
                return GenerateColor(NewItem.SwatchColors[0]);
            }
            set
            {
                if (NewItem == null)
                {
                    return;
                }
                RaisePropertyChanging("Color1");
                NewItem.SwatchColors[0] = DecodeColor(value);
                RaisePropertyChanged("Color1");
            }
        }

        public Color Color2
        {
            get
            {
                if (NewItem == null)
                {
                    return Colors.Beige;
                }
                if (NewItem.SwatchColors.Count < 2)
                {
                    return Colors.Beige;
                }
                return GenerateColor(NewItem.SwatchColors[1]);
            }
            set
            {
                if (NewItem == null)
                {
                    return;
                }
                RaisePropertyChanging("Color2");
                NewItem.SwatchColors[1] = DecodeColor(value);
                RaisePropertyChanged("Color2");
            }
        }

        public Color Color3
        {
            get
            {
                if (NewItem == null)
                {
                    return Colors.Beige;
                }
                if (NewItem.SwatchColors.Count < 3)
                {
                    return Colors.Beige;
                }
                return GenerateColor(NewItem.SwatchColors[2]);
            }
            set
            {
                if (NewItem == null)
                {
                    return;
                }
                RaisePropertyChanging("Color3");
                NewItem.SwatchColors[2] = DecodeColor(value);
                RaisePropertyChanged("Color3");
            }
        }

        #endregion

        #region Edit Flags

        /// <summary>
        /// Working list of tags from the current selection or NewItem. Edits here reach
        /// NewItem.tags only through ApplyFlagChanges.
        /// </summary>
        public ObservableCollection<FlagEntry> Flags { get; private set; }

        private FlagEntry _CurrentFlag = null;
        public FlagEntry CurrentFlag
        {
            get
            {
                return _CurrentFlag;
            }
            set
            {
                if (_CurrentFlag == value)
                {
                    return;
                }
                RaisePropertyChanging("CurrentFlag");
                RaisePropertyChanging("HasCurrentFlag");
                RaisePropertyChanging("CategoryEntries");
                RaisePropertyChanging("ValueEntries");
                _CurrentFlag = value;
                RaisePropertyChanged("CurrentFlag");
                RaisePropertyChanged("HasCurrentFlag");
                RaisePropertyChanged("CategoryEntries");
                RaisePropertyChanged("ValueEntries");
                // Category, value and their hex strings are read from CurrentFlag, so they are
                // refreshed with it.
                RaisePropertyChanged("CurrentFlagCategory");
                RaisePropertyChanged("CurrentFlagValue");
                RaisePropertyChanged("CurrentCategoryString");
                RaisePropertyChanged("CurrentValueString");
            }
        }

        public Boolean HasCurrentFlag
        {
            get
            {
                return (_CurrentFlag != null);
            }
        }

        public Dictionary<UInt16, String> CategoryEntries
        {
            get
            {
                return FlagEntry.CategoryLookupTable;
            }
        }

        public Dictionary<UInt16, String> ValueEntries
        {
            get
            {
                // An unknown category, including category 0 when no flag is selected and 0 is
                // absent from the table, gives an empty list.
                if (FlagEntry.ValueLookupTable.ContainsKey(CurrentFlagCategory))
                {
                    return FlagEntry.ValueLookupTable[CurrentFlagCategory];
                }
                return new Dictionary<ushort, string>();
            }
        }

        public UInt16 CurrentFlagCategory
        {
            get
            {
                if (CurrentFlag != null)
                {
                    return CurrentFlag.GetCategory();
                }
                return 0;
            }
            set
            {
                if (CurrentFlag != null)
                {
                    RaisePropertyChanging("CurrentFlagCategory");
                    CurrentFlag.SetCategory(value);
                    RaisePropertyChanged("CurrentFlagCategory");
                    // A new category can change which values apply, so ValueEntries and the
                    // category string are refreshed.
                    RaisePropertyChanged("ValueEntries");
                    RaisePropertyChanged("CurrentCategoryString");
                }
            }
        }

        public UInt16 CurrentFlagValue
        {
            get
            {
                if (CurrentFlag != null)
                {
                    return CurrentFlag.GetValue();
                }
                return 0;
            }
            set
            {
                if (CurrentFlag != null)
                {
                    RaisePropertyChanging("CurrentFlagValue");
                    CurrentFlag.SetValue(value);
                    RaisePropertyChanged("CurrentFlagValue");
                    RaisePropertyChanged("CurrentValueString");
                }
            }
        }

        public String CurrentCategoryString
        {
            get
            {
                return String.Format("0x{0:X4}", CurrentFlagCategory);
            }
            set
            {
                // Skips the first two characters, expected to be "0x", and parses the rest as hex,
                // so "0x0041" gives 65. The value setter below follows the same rule.
                CurrentFlagCategory = UInt16.Parse(value.Substring(2), NumberStyles.HexNumber);
            }
        }

        public String CurrentValueString
        {
            get
            {
                return String.Format("0x{0:X4}", CurrentFlagValue);
            }
            set
            {
                CurrentFlagValue = UInt16.Parse(value.Substring(2), NumberStyles.HexNumber);
            }
        }

        protected void UpdateFlags(ResourceCASP Source)
        {
            // Flags is created on first use and then cleared and refilled, so bindings keep the
            // same collection. A null source leaves it empty.
            if (Flags == null)
            {
                Flags = new ObservableCollection<FlagEntry>();
            }

            Flags.Clear();

            if (Source == null)
            {
                return;
            }

            foreach (Tags tmpTag in Source.tags)
            {
                Flags.Add(new FlagEntry(tmpTag.Category, tmpTag.tagValue));
            }
        }

        public void AddFlag()
        {
            // New flags start with category 0 and value 0, to be edited through CurrentFlag.
            FlagEntry NewEntry = new FlagEntry(0, 0);
            Flags.Add(NewEntry);
            RaisePropertyChanged("Flags");
        }

        public void DelFlag()
        {
            // Removes CurrentFlag if it is in the list. Collection.Remove returns false and
            // changes nothing when it is absent.
            Flags.Remove(CurrentFlag);
            RaisePropertyChanged("Flags");
        }

        public void ApplyFlagChanges()
        {
            // Replaces NewItem's tags wholesale with the working list. The list is then emptied
            // until SetupFlags refills it.
            NewItem.tags.Clear();
            foreach (FlagEntry tmpFlag in Flags)
            {
                NewItem.tags.Add(new Tags(tmpFlag.Category, tmpFlag.tagValue));
            }
            Flags.Clear();
        }

        public void RevertFlagChanges()
        {
            // Discards only the working list. NewItem.tags stays as it was.
            Flags.Clear();
        }

        #endregion

        #endregion
    }
}
