/*
 * Turns pairs of 16-bit codes, a category and a value, into readable labels for binding in a WPF
 * view model. Two static dictionaries, one mapping category codes to names and one mapping each
 * category code to its own table of value names, are built once by the static constructor and
 * shared by every instance. Each instance keeps its pair of codes and a cached display string; any
 * setter recomputes that string through the static lookups and then raises change notifications.
 * The category table must be built before the value table, because value registration indexes into
 * per-category dictionaries that only the category setup creates.
 */
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;

namespace CASRecolor.ViewModel
{
    /// <summary>
    /// One editable code pair with a precomputed label, meant for data binding. Every mutation goes
    /// through ProcessValue, so DisplayValue stays consistent with Category and tagValue as long as
    /// callers use the constructor or the Set methods rather than reflection.
    /// </summary>
    public class FlagEntry : INotifyPropertyChanged
    {
        /// <summary>
        /// Cached label of the form "[0xCCCC 0xVVVV] CategoryName:ValueName". It is only rebuilt
        /// when an instance setter runs, so edits to the static tables do not change labels that
        /// were already computed.
        /// </summary>
        public string DisplayValue { get; private set; }
        /// <summary>
        /// Raw category code. It selects both the category name and which inner value dictionary is
        /// searched, so changing it alone can turn a known value name into "[Unknown]".
        /// </summary>
        public ushort Category { get; private set; }
        /// <summary>
        /// Raw value code, looked up only inside the dictionary of the current category. The
        /// property name is spelled in lower camel case and must match the string passed to
        /// RaisePropertyChanged for bindings to refresh.
        /// </summary>
        public ushort tagValue { get; private set; }

        /// <summary>
        /// Outer key is a category code and inner key is a value code. The same value code can
        /// carry different names under different categories, and a value that appears only under
        /// another category is reported as unknown.
        /// </summary>
        public static Dictionary< ushort, Dictionary< ushort, string > > ValueLookupTable { get; private set; }
        /// <summary>
        /// Category code to name. Its keys match the outer keys of ValueLookupTable one for one
        /// because SetupCategories adds both together.
        /// </summary>
        public static Dictionary< ushort, string > CategoryLookupTable { get; private set; }

        /// <summary>
        /// Stores both codes and builds the label immediately. The static constructor has already
        /// run by this point, so the lookup tables are filled. Notifications raised here reach no
        /// one, because no handler can be attached before construction finishes.
        /// </summary>
        public FlagEntry( ushort Category, ushort tagValue )
        {
            this.Category = Category;
            this.tagValue = tagValue;
            ProcessValue();
        }

        /// <summary>
        /// Runs once per application domain, before the first instance is created or any static
        /// member is touched. If either setup method throws, for example on a duplicate key passed
        /// to Add, the type becomes unusable and later uses fail with a
        /// TypeInitializationException.
        /// </summary>
        static FlagEntry()
        {
            // Both tables are created here, before the setup calls, because SetupCategories clears
            // them and would fail on null references otherwise.
            ValueLookupTable = new Dictionary<ushort, Dictionary<ushort, string>>();
            CategoryLookupTable = new Dictionary<ushort, string>();

            // Must come before SetupValues: SetupValues reaches the inner dictionaries through the
            // outer indexer, which throws KeyNotFoundException for any category not yet added.
            SetupCategories();
            SetupValues();
        }

        /// <summary>
        /// Replaces the category and rebuilds the label. The value code is kept as it is, so for
        /// example moving (0x0041, 0x0044) to category 0x0048 changes "Color:Blue" to
        /// "EyeColor:[Unknown]".
        /// </summary>
        public void SetCategory( ushort Category )
        {
            this.Category = Category;
            ProcessValue();
        }

        /// <summary>
        /// Method form of the Category getter, returning the same field.
        /// </summary>
        public ushort GetCategory()
        {
            return Category;
        }

        /// <summary>
        /// Replaces the value code under the current category and rebuilds the label, raising the
        /// same three notifications as SetCategory.
        /// </summary>
        public void SetValue( ushort Value )
        {
            tagValue = Value;
            ProcessValue();
        }

        /// <summary>
        /// Method form of the tagValue getter.
        /// </summary>
        public ushort GetValue()
        {
            return tagValue;
        }

        /// <summary>
        /// Single place that refreshes instance state after a code changes. It raises all three
        /// notifications on every call, even when a setter is given the value it already had.
        /// </summary>
        private void ProcessValue()
        {
            // Calls the static overload with the instance fields. Overload resolution picks the
            // two-argument static version, not this method.
            DisplayValue = ProcessValue( Category, tagValue );
            // The display string is assigned before any event is raised, so a handler that reads
            // DisplayValue sees the new text.
            RaisePropertyChanged( "DisplayValue" );
            RaisePropertyChanged( "tagValue" );
            RaisePropertyChanged( "Category" );
        }

        /// <summary>
        /// Pure function of the two codes and the current static tables. It does not touch instance
        /// state, so it can be reused for any pair.
        /// </summary>
        private static string ProcessValue( ushort Category, ushort tagValue )
        {
            string DisplayValue;

            // X4 gives four uppercase hex digits with zero padding, so (0x004A, 0x7F) becomes
            // "[0x004A 0x007F] ", including a trailing space before the names are appended.
            DisplayValue = string.Format( "[0x{0:X4} 0x{1:X4}] ", Category, tagValue );

            // The category and value are looked up independently, so a known category with an
            // unknown value still shows its name, as in "Color:[Unknown]".
            string CategoryStr = LookupCategory( Category );
            string ValueStr = LookupValue( Category, tagValue );

            // Worked example: (0x0041, 0x0044) gives "[0x0041 0x0044] Color:Blue", and (0x0099,
            // 0x0001) gives "[0x0099 0x0001] [Unknown]:[Unknown]".
            DisplayValue += CategoryStr + ":" + ValueStr;

            return DisplayValue;
        }

        /// <summary>
        /// Returns the registered category name, or "[Unknown]" when the code has no entry. It
        /// never throws for any ushort input.
        /// </summary>
        private static string LookupCategory( ushort Category )
        {
            if ( CategoryLookupTable.ContainsKey( Category ) )
                return CategoryLookupTable[Category];

            // The format string has no placeholder, so the result is the literal "[Unknown]"
            // whatever the code is.
            return string.Format( "[Unknown]", Category );
        }

        /// <summary>
        /// Two-level lookup: the category picks an inner dictionary and the value is searched only
        /// there. A missing category or a missing value both produce "[Unknown]".
        /// </summary>
        private static string LookupValue( ushort Category, ushort Value )
        {
            // Checked first so that the indexer on the next step cannot throw KeyNotFoundException
            // for an unregistered category.
            if ( !ValueLookupTable.ContainsKey( Category ) )
                return string.Format( "[Unknown]", Value );

            // An inner dictionary can exist and still be empty. Categories 0x0050, 0x0055, 0x005A
            // and 0x005C get no values in SetupValues, so every value under them falls through to
            // "[Unknown]".
            Dictionary< ushort, string > CategoryLookup = ValueLookupTable[Category];

            // The containment check stops the indexer from throwing when the value code belongs to
            // a different category or to none.
            if ( CategoryLookup.ContainsKey( Value ) )
                return CategoryLookup[Value];

            // Same literal result as the category fallback. The Value argument does not appear in
            // the output.
            return string.Format( "[Unknown]", Value );
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Event raised in the event a property value is changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies bound listeners that the named property changed. The names passed in must match
        /// the property names exactly, so renaming a property also means renaming its string in
        /// ProcessValue.
        /// </summary>
        private void RaisePropertyChanged( string info )
        {
            // check whether there are some subscribers, and if some, notify the subscribers
            if ( PropertyChanged != null )
            {
                // Handlers run synchronously on the caller's thread. An exception thrown by a
                // handler propagates out of the setter that triggered it.
                PropertyChanged( this, new PropertyChangedEventArgs( info ) );
            }
        }

        #endregion


        /// <summary>
        /// Public and callable again at runtime. It clears both tables, which also drops every
        /// value name. Calling it without a following SetupValues leaves every value displaying
        /// "[Unknown]", and existing instances keep their old labels until a setter runs.
        /// </summary>
        public static void SetupCategories()
        {
            // Clearing before adding is what makes a repeat call possible, because Dictionary.Add
            // throws ArgumentException on an existing key.
            CategoryLookupTable.Clear();
            // Both tables are cleared together so that their keys stay in step with each other.
            ValueLookupTable.Clear();

            // Each category adds its name and an empty inner dictionary together. Codes run in a
            // continuous sequence from 0x0040 through 0x006A.
            CategoryLookupTable.Add( 0x0040, "Mood" );
            ValueLookupTable.Add( 0x0040, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0041, "Color" );
            ValueLookupTable.Add( 0x0041, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0042, "Style" );
            ValueLookupTable.Add( 0x0042, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0043, "Theme" );
            ValueLookupTable.Add( 0x0043, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0044, "AgeAppropriate" );
            ValueLookupTable.Add( 0x0044, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0045, "Archetype" );
            ValueLookupTable.Add( 0x0045, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0046, "OutfitCategory" );
            ValueLookupTable.Add( 0x0046, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0047, "Skill" );
            ValueLookupTable.Add( 0x0047, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0048, "EyeColor" );
            ValueLookupTable.Add( 0x0048, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0049, "Persona" );
            ValueLookupTable.Add( 0x0049, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x004A, "Special" );
            ValueLookupTable.Add( 0x004A, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x004B, "HairColor" );
            ValueLookupTable.Add( 0x004B, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x004C, "ColorPalette" );
            ValueLookupTable.Add( 0x004C, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x004D, "Hair" );
            ValueLookupTable.Add( 0x004D, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x004E, "FacialHair" );
            ValueLookupTable.Add( 0x004E, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x004F, "Hat" );
            ValueLookupTable.Add( 0x004F, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0050, "FaceMakeup" );
            ValueLookupTable.Add( 0x0050, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0051, "Top" );
            ValueLookupTable.Add( 0x0051, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0052, "Bottom" );
            ValueLookupTable.Add( 0x0052, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0053, "FullBody" );
            ValueLookupTable.Add( 0x0053, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0054, "Shoes" );
            ValueLookupTable.Add( 0x0054, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0055, "BottomAccessory" );
            ValueLookupTable.Add( 0x0055, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0056, "BuyCatEE" );
            ValueLookupTable.Add( 0x0056, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0057, "BuyCatPA" );
            ValueLookupTable.Add( 0x0057, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0058, "BuyCatLD" );
            ValueLookupTable.Add( 0x0058, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0059, "BuyCatSS" );
            ValueLookupTable.Add( 0x0059, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x005A, "BuyCatVO" );
            ValueLookupTable.Add( 0x005A, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x005B, "Uniform" );
            ValueLookupTable.Add( 0x005B, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x005C, "Accessories" );
            ValueLookupTable.Add( 0x005C, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x005D, "BuyCatMAG" );
            ValueLookupTable.Add( 0x005D, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x005E, "FloorPattern" );
            ValueLookupTable.Add( 0x005E, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x005F, "WallPattern" );
            ValueLookupTable.Add( 0x005F, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0060, "Fabric" );
            ValueLookupTable.Add( 0x0060, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0061, "Build" );
            ValueLookupTable.Add( 0x0061, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0062, "Pattern" );
            ValueLookupTable.Add( 0x0062, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0063, "HairLength" );
            ValueLookupTable.Add( 0x0063, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0064, "HairTexture" );
            ValueLookupTable.Add( 0x0064, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0065, "TraitGroup" );
            ValueLookupTable.Add( 0x0065, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0066, "SkinHue" );
            ValueLookupTable.Add( 0x0066, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0067, "Reward" );
            ValueLookupTable.Add( 0x0067, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0068, "TerrainPaint" );
            ValueLookupTable.Add( 0x0068, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x0069, "EyebrowThickness" );
            ValueLookupTable.Add( 0x0069, new Dictionary< ushort, string >() );

            CategoryLookupTable.Add( 0x006A, "EyebrowShape" );
            // 0x6A is the same ushort as 0x006A, so this inner dictionary pairs with the
            // EyebrowShape name added on the line above.
            ValueLookupTable.Add( 0x6A, new Dictionary<ushort, string>() );
        }

        /// <summary>
        /// Fills the inner dictionaries created by SetupCategories. It requires those categories to
        /// exist, and a second call without clearing first throws on the first Add because that key
        /// is already present.
        /// </summary>
        public static void SetupValues()
        {
            // Entries follow increasing value code rather than category. Each line's outer indexer
            // picks which category the code is registered under, so the category has to be read
            // from the indexer on every line.
            ValueLookupTable[0x0040].Add( 0x0040,  "Optimism" );
            ValueLookupTable[0x0041].Add( 0x0041, "Red" );
            ValueLookupTable[0x0042].Add( 0x0042, "Gothic" );
            ValueLookupTable[0x0043].Add( 0x0043, "Halloween" );
            // Value codes are unique across this list even though categories are interleaved. The
            // label, not the code, is what repeats between categories, as with "Blue" here and
            // under 0x0048.
            ValueLookupTable[0x0041].Add( 0x0044, "Blue" );
            ValueLookupTable[0x0041].Add( 0x0045, "Green" );
            ValueLookupTable[0x0042].Add( 0x0046, "Rocker" );
            ValueLookupTable[0x0044].Add( 0x0047, "YoungAdult" );
            ValueLookupTable[0x0044].Add( 0x0048, "Elder" );
            ValueLookupTable[0x0045].Add( 0x0049, "African" );
            ValueLookupTable[0x0045].Add( 0x004A, "MiddleEastern" );
            ValueLookupTable[0x0045].Add( 0x004B, "Asian" );
            ValueLookupTable[0x0045].Add( 0x004C, "Caucasian" );
            ValueLookupTable[0x0046].Add( 0x004D, "Everyday" );
            ValueLookupTable[0x0046].Add( 0x004E, "Formal" );
            ValueLookupTable[0x0046].Add( 0x004F, "Swim" );
            ValueLookupTable[0x0046].Add( 0x0050, "Athletic" );
            ValueLookupTable[0x0046].Add( 0x0051, "Sleep" );
            ValueLookupTable[0x0046].Add( 0x0052, "Bathing" );
            ValueLookupTable[0x0046].Add( 0x0053, "Party" );
            ValueLookupTable[0x0044].Add( 0x0054, "Adult" );
            ValueLookupTable[0x0044].Add( 0x0055, "Child" );
            ValueLookupTable[0x0047].Add( 0x0056, "Athletic" );
            ValueLookupTable[0x0047].Add( 0x0057, "Cooking" );
            ValueLookupTable[0x0045].Add( 0x0058, "SouthAsian" );
            ValueLookupTable[0x0045].Add( 0x0059, "NorthAmerican" );
            ValueLookupTable[0x0041].Add( 0x005A, "DarkBrown" );
            ValueLookupTable[0x0041].Add( 0x005B, "Brown" );
            ValueLookupTable[0x0041].Add( 0x005C, "Gray" );
            ValueLookupTable[0x0041].Add( 0x005D, "Black" );
            // Hair colors use category 0x004B, separate from the general color category 0x0041, so
            // (0x0041, 0x005E) shows "Color:[Unknown]" while (0x004B, 0x005E) shows
            // "HairColor:Blonde".
            ValueLookupTable[0x004B].Add( 0x005E, "Blonde" );
            ValueLookupTable[0x0041].Add( 0x005F, "Orange" );
            ValueLookupTable[0x004B].Add( 0x0060, "Platinum" );
            ValueLookupTable[0x0041].Add( 0x0061, "Amber" );
            ValueLookupTable[0x0041].Add( 0x0062, "Aqua" );
            ValueLookupTable[0x0041].Add( 0x0063, "HazelBlue" );
            ValueLookupTable[0x0041].Add( 0x0064, "HazelGreen" );
            ValueLookupTable[0x0041].Add( 0x0065, "LightBlue" );
            ValueLookupTable[0x0041].Add( 0x0066, "LightBrown" );
            ValueLookupTable[0x0041].Add( 0x0067, "LightGreen" );
            ValueLookupTable[0x0041].Add( 0x0068, "Yellow" );
            ValueLookupTable[0x0041].Add( 0x0069, "White" );
            ValueLookupTable[0x0041].Add( 0x006A, "Pink" );
            ValueLookupTable[0x0041].Add( 0x006B, "Purple" );
            ValueLookupTable[0x0041].Add( 0x006C, "Burgundy" );
            ValueLookupTable[0x0041].Add( 0x006D, "Cream" );
            ValueLookupTable[0x0042].Add( 0x006E, "Casual" );
            ValueLookupTable[0x0042].Add( 0x006F, "Sporty" );
            ValueLookupTable[0x0042].Add( 0x0070, "Dressy" );
            ValueLookupTable[0x0042].Add( 0x0071, "SuperCasual" );
            // Eye color names repeat many general color names, but under new codes. For example,
            // "Amber" is 0x0061 under 0x0041 and 0x0072 under 0x0048, and each pair resolves only
            // in its own category.
            ValueLookupTable[0x0048].Add( 0x0072, "Amber" );
            ValueLookupTable[0x0048].Add( 0x0073, "Aqua" );
            ValueLookupTable[0x0048].Add( 0x0074, "Black" );
            ValueLookupTable[0x0048].Add( 0x0075, "Blue" );
            ValueLookupTable[0x0048].Add( 0x0076, "Brown" );
            ValueLookupTable[0x0048].Add( 0x0077, "DarkBrown" );
            ValueLookupTable[0x0048].Add( 0x0078, "Gray" );
            ValueLookupTable[0x0048].Add( 0x0079, "Green" );
            ValueLookupTable[0x0048].Add( 0x007A, "HazelBlue" );
            ValueLookupTable[0x0048].Add( 0x007B, "HazelGreen" );
            ValueLookupTable[0x0048].Add( 0x007C, "LightBlue" );
            ValueLookupTable[0x0048].Add( 0x007D, "LightBrown" );
            ValueLookupTable[0x0048].Add( 0x007E, "LightGreen" );
            // A category can hold a single entry. Here 0x004A gets only code 0x007F, so any other
            // value under it shows "[Unknown]".
            ValueLookupTable[0x004A].Add( 0x007F, "Nude" );
            ValueLookupTable[0x0049].Add( 0x0080, "Rocker" );
            ValueLookupTable[0x0049].Add( 0x0081, "Fashionista" );
            ValueLookupTable[0x0049].Add( 0x0082, "Boho" );
            ValueLookupTable[0x004B].Add( 0x0083, "Black" );
            ValueLookupTable[0x004B].Add( 0x0084, "Brown" );
            ValueLookupTable[0x004B].Add( 0x0085, "DarkBrown" );
            ValueLookupTable[0x004B].Add( 0x0086, "Gray" );
            ValueLookupTable[0x004B].Add( 0x0087, "Orange" );
            ValueLookupTable[0x004B].Add( 0x0088, "Red" );
            ValueLookupTable[0x0047].Add( 0x0089, "Bartending" );
            ValueLookupTable[0x004C].Add( 0x008C, "Dark" );
            ValueLookupTable[0x004C].Add( 0x008D, "Jewel" );
            ValueLookupTable[0x004C].Add( 0x0091, "Bold" );
            ValueLookupTable[0x004C].Add( 0x0092, "Pastel" );
            ValueLookupTable[0x0049].Add( 0x0094, "Mom" );
            ValueLookupTable[0x004D].Add( 0x0095, "Short" );
            ValueLookupTable[0x004D].Add( 0x0096, "Medium" );
            ValueLookupTable[0x004D].Add( 0x0097, "Long" );
            ValueLookupTable[0x0052].Add( 0x0098, "Pants" );
            ValueLookupTable[0x0052].Add( 0x0099, "Skirt" );
            ValueLookupTable[0x0052].Add( 0x009A, "Shorts" );
            ValueLookupTable[0x0051].Add( 0x009B, "Blouse" );
            ValueLookupTable[0x0051].Add( 0x009C, "Vest" );
            ValueLookupTable[0x0056].Add( 0x00A1, "TV" );
            ValueLookupTable[0x0056].Add( 0x00A2, "Computer" );
            ValueLookupTable[0x0056].Add( 0x00A3, "Audio" );
            ValueLookupTable[0x0056].Add( 0x00A4, "Sporting" );
            ValueLookupTable[0x0056].Add( 0x00A5, "HobbySkill" );
            ValueLookupTable[0x0056].Add( 0x00A6, "Party" );
            ValueLookupTable[0x0056].Add( 0x00A7, "KidFurniture" );
            ValueLookupTable[0x0056].Add( 0x00A8, "KidToy" );
            ValueLookupTable[0x0056].Add( 0x00A9, "Alarm" );
            ValueLookupTable[0x0056].Add( 0x00AA, "Phone" );
            ValueLookupTable[0x0056].Add( 0x00AB, "Clock" );
            ValueLookupTable[0x0056].Add( 0x00AC, "Videogame" );
            ValueLookupTable[0x0056].Add( 0x00AD, "IndoorActivity" );
            ValueLookupTable[0x0056].Add( 0x00AE, "KidActivity" );
            ValueLookupTable[0x0056].Add( 0x00AF, "OutdoorActivity" );
            ValueLookupTable[0x0056].Add( 0x00B0, "Bar" );
            ValueLookupTable[0x0056].Add( 0x00B1, "MiscElectronics" );
            ValueLookupTable[0x0056].Add( 0x00B2, "MiscEntertainment" );
            ValueLookupTable[0x0056].Add( 0x00B3, "MiscKids" );
            ValueLookupTable[0x0057].Add( 0x00B4, "Sink" );
            ValueLookupTable[0x0057].Add( 0x00B5, "Toilet" );
            ValueLookupTable[0x0057].Add( 0x00B6, "SinkFreestanding" );
            ValueLookupTable[0x0057].Add( 0x00B7, "Shower" );
            ValueLookupTable[0x0057].Add( 0x00B8, "Tub" );
            ValueLookupTable[0x0057].Add( 0x00B9, "LargeAppliance" );
            ValueLookupTable[0x0057].Add( 0x00BA, "SmallAppliance" );
            ValueLookupTable[0x0057].Add( 0x00BB, "Stove" );
            ValueLookupTable[0x0057].Add( 0x00BC, "Disposable" );
            ValueLookupTable[0x0057].Add( 0x00BD, "Refrigerator" );
            ValueLookupTable[0x0057].Add( 0x00BE, "OutdoorCooking" );
            ValueLookupTable[0x0057].Add( 0x00BF, "MiscSmallAppliance" );
            ValueLookupTable[0x0057].Add( 0x00C0, "MiscPlumbing" );
            ValueLookupTable[0x0057].Add( 0x00C1, "MiscAppliance" );
            ValueLookupTable[0x0058].Add( 0x00C2, "BathroomAccent" );
            ValueLookupTable[0x0058].Add( 0x00C3, "LawnOrnament" );
            ValueLookupTable[0x0058].Add( 0x00C4, "KidDecoration" );
            ValueLookupTable[0x0058].Add( 0x00C5, "WindowTreatment" );
            ValueLookupTable[0x0058].Add( 0x00C6, "Rug" );
            ValueLookupTable[0x0058].Add( 0x00C7, "FountainDecoration" );
            ValueLookupTable[0x0058].Add( 0x00C8, "Sculpture" );
            ValueLookupTable[0x0058].Add( 0x00C9, "WallDecoration" );
            ValueLookupTable[0x0058].Add( 0x00CA, "Plant" );
            ValueLookupTable[0x0058].Add( 0x00CB, "TableLamp" );
            ValueLookupTable[0x0058].Add( 0x00CC, "FloorLamp" );
            ValueLookupTable[0x0058].Add( 0x00CD, "CeilingLight" );
            ValueLookupTable[0x0058].Add( 0x00CE, "OutdoorLight" );
            ValueLookupTable[0x0058].Add( 0x00CF, "Mirror" );
            ValueLookupTable[0x0058].Add( 0x00D0, "MiscLight" );
            ValueLookupTable[0x0058].Add( 0x00D1, "MiscDecoration" );
            ValueLookupTable[0x0059].Add( 0x00D2, "Counter" );
            ValueLookupTable[0x0059].Add( 0x00D3, "Cabinet" );
            ValueLookupTable[0x0059].Add( 0x00D4, "DiningTable" );
            ValueLookupTable[0x0059].Add( 0x00D5, "EndTable" );
            ValueLookupTable[0x0059].Add( 0x00D6, "CoffeeTable" );
            ValueLookupTable[0x0059].Add( 0x00D7, "Desk" );
            ValueLookupTable[0x0059].Add( 0x00D8, "Display" );
            ValueLookupTable[0x0059].Add( 0x00D9, "DiningChair" );
            ValueLookupTable[0x0059].Add( 0x00DA, "Sofa" );
            ValueLookupTable[0x0059].Add( 0x00DB, "LoveSeat" );
            ValueLookupTable[0x0059].Add( 0x00DC, "OutdoorChair" );
            ValueLookupTable[0x0059].Add( 0x00DD, "LivingChair" );
            ValueLookupTable[0x0059].Add( 0x00DE, "DeskChair" );
            ValueLookupTable[0x0059].Add( 0x00DF, "OutdoorSeating" );
            ValueLookupTable[0x0059].Add( 0x00E0, "Barstool" );
            ValueLookupTable[0x0059].Add( 0x00E1, "Bed" );
            ValueLookupTable[0x0059].Add( 0x00E2, "Bookshelf" );
            ValueLookupTable[0x0059].Add( 0x00E3, "Dresser" );
            ValueLookupTable[0x0059].Add( 0x00E4, "MiscSurface" );
            ValueLookupTable[0x0059].Add( 0x00E5, "MiscComfort" );
            ValueLookupTable[0x0059].Add( 0x00E6, "MiscStorage" );
            ValueLookupTable[0x0058].Add( 0x00E7, "FountainEmitter" );
            // Two codes may share one label. Both resolve to "Block", so the hex part of
            // DisplayValue is the only thing that tells them apart.
            ValueLookupTable[0x0061].Add( 0x00E8, "Block" );
            ValueLookupTable[0x0061].Add( 0x00E9, "Block" );
            ValueLookupTable[0x0042].Add( 0x00ED, "GenSummer" );
            ValueLookupTable[0x0042].Add( 0x00EE, "GenCitySleek" );
            ValueLookupTable[0x0042].Add( 0x00EF, "Classics" );
            ValueLookupTable[0x0042].Add( 0x00F0, "GenContemporaryBasic" );
            ValueLookupTable[0x0042].Add( 0x00F1, "GenContemporaryDesigner" );
            ValueLookupTable[0x0042].Add( 0x00F2, "GenGoth" );
            ValueLookupTable[0x0042].Add( 0x00F3, "GenOutdoorExplorer" );
            ValueLookupTable[0x0042].Add( 0x00F4, "GenPartyTrendy" );
            ValueLookupTable[0x0042].Add( 0x00F5, "GenPolished" );
            ValueLookupTable[0x0042].Add( 0x00F6, "GenPreppy" );
            ValueLookupTable[0x0042].Add( 0x00F7, "GenRomantic" );
            ValueLookupTable[0x0042].Add( 0x00F8, "FormalModern" );
            ValueLookupTable[0x0042].Add( 0x00F9, "FormalTrendy" );
            ValueLookupTable[0x0042].Add( 0x00FA, "KidsBasic" );
            ValueLookupTable[0x0042].Add( 0x00FB, "KidsDesigner" );
            ValueLookupTable[0x0042].Add( 0x00FC, "SleepContemporaryBasic" );
            ValueLookupTable[0x0042].Add( 0x00FD, "UnderwearBasic" );
            ValueLookupTable[0x0042].Add( 0x00FE, "UnderwearDesigner" );
            // Inner keys only need to be unique within their own category. The label "Athletic"
            // also appears under 0x0046 and 0x0047 without any conflict.
            ValueLookupTable[0x0042].Add( 0x00FF, "Athletic" );
            ValueLookupTable[0x0041].Add( 0x0100, "Silver" );
            ValueLookupTable[0x0041].Add( 0x0101, "Gold" );
            ValueLookupTable[0x0041].Add( 0x0102, "Magenta" );
            ValueLookupTable[0x0041].Add( 0x0103, "Teal" );
            ValueLookupTable[0x0041].Add( 0x0104, "Turquoise" );
            ValueLookupTable[0x0041].Add( 0x0105, "BlueNavy" );
            ValueLookupTable[0x005B].Add( 0x0106, "Maid" );
            ValueLookupTable[0x0046].Add( 0x0107, "Career" );
            ValueLookupTable[0x005D].Add( 0x010E, "LivingRoom" );
            ValueLookupTable[0x005D].Add( 0x010F, "Bathroom" );
            ValueLookupTable[0x005D].Add( 0x0110, "Bedroom" );
            ValueLookupTable[0x005D].Add( 0x0111, "DiningRoom" );
            ValueLookupTable[0x005D].Add( 0x0112, "Kitchen" );
            ValueLookupTable[0x005D].Add( 0x0113, "Outdoor" );
            ValueLookupTable[0x005D].Add( 0x0114, "Study" );
            ValueLookupTable[0x004C].Add( 0x0118, "EarthTones" );
            ValueLookupTable[0x004C].Add( 0x011A, "GrayscaleDark" );
            ValueLookupTable[0x004C].Add( 0x011B, "GrayscaleLight" );
            ValueLookupTable[0x004C].Add( 0x011D, "Spring" );
            ValueLookupTable[0x004C].Add( 0x011E, "Summer" );
            ValueLookupTable[0x004C].Add( 0x011F, "Winter" );
            ValueLookupTable[0x004C].Add( 0x0120, "GothRockPunk" );
            // The same label under two categories uses two different codes: 0x0120 under 0x004C
            // and 0x0121 under 0x0042.
            ValueLookupTable[0x0042].Add( 0x0121, "GothRockPunk" );
            ValueLookupTable[0x0044].Add( 0x0123, "Teen" );
            ValueLookupTable[0x0041].Add( 0x0124, "BlueLight" );
            ValueLookupTable[0x0041].Add( 0x0125, "BrownLight" );
            ValueLookupTable[0x0041].Add( 0x0126, "Beige" );
            ValueLookupTable[0x0051].Add( 0x0127, "Jacket" );
            ValueLookupTable[0x0051].Add( 0x0128, "ShirtTee" );
            ValueLookupTable[0x0051].Add( 0x0129, "Sweater" );
            ValueLookupTable[0x005E].Add( 0x012A, "Carpet" );
            ValueLookupTable[0x005E].Add( 0x012B, "Tile" );
            ValueLookupTable[0x005E].Add( 0x012C, "Wood" );
            ValueLookupTable[0x005E].Add( 0x012D, "Stone" );
            ValueLookupTable[0x005E].Add( 0x012E, "Masonry" );
            ValueLookupTable[0x005E].Add( 0x012F, "Linoleum" );
            ValueLookupTable[0x005E].Add( 0x0130, "Metal" );
            ValueLookupTable[0x005E].Add( 0x0131, "Misc" );
            ValueLookupTable[0x005E].Add( 0x0132, "Outdoor" );
            ValueLookupTable[0x005E].Add( 0x0133, "Grass" );
            ValueLookupTable[0x005E].Add( 0x0134, "Flowers" );
            ValueLookupTable[0x005E].Add( 0x0135, "DirtSand" );
            ValueLookupTable[0x0058].Add( 0x0136, "WallLight" );
            ValueLookupTable[0x0041].Add( 0x0137, "GreenNavy" );
            ValueLookupTable[0x0045].Add( 0x0138, "Latin" );
            ValueLookupTable[0x004D].Add( 0x0139, "Straight" );
            ValueLookupTable[0x004D].Add( 0x013A, "Curly" );
            ValueLookupTable[0x004D].Add( 0x013B, "Wavy" );
            ValueLookupTable[0x005B].Add( 0x013C, "GrimReaper" );
            ValueLookupTable[0x0040].Add( 0x013D, "Angry" );
            ValueLookupTable[0x0040].Add( 0x013E, "Bored" );
            ValueLookupTable[0x0040].Add( 0x013F, "Confident" );
            ValueLookupTable[0x0040].Add( 0x0140, "Cranky" );
            ValueLookupTable[0x0040].Add( 0x0141, "Depressed" );
            ValueLookupTable[0x0040].Add( 0x0142, "Drunk" );
            ValueLookupTable[0x0040].Add( 0x0143, "Embarrassed" );
            ValueLookupTable[0x0040].Add( 0x0144, "Energized" );
            ValueLookupTable[0x0040].Add( 0x0145, "Flirty" );
            ValueLookupTable[0x0040].Add( 0x0146, "Focused" );
            ValueLookupTable[0x0040].Add( 0x0147, "Tense" );
            ValueLookupTable[0x0040].Add( 0x0148, "Happy" );
            ValueLookupTable[0x0040].Add( 0x0149, "Imaginative" );
            ValueLookupTable[0x0040].Add( 0x014A, "Uncomfortable" );
            ValueLookupTable[0x0040].Add( 0x014B, "Fine" );
            ValueLookupTable[0x0040].Add( 0x014C, "Playful" );
            ValueLookupTable[0x0040].Add( 0x014D, "Sad" );
            ValueLookupTable[0x0040].Add( 0x014E, "Sloshed" );
            ValueLookupTable[0x0046].Add( 0x014F, "Situation" );
            ValueLookupTable[0x0047].Add( 0x0150, "Creative" );
            ValueLookupTable[0x0047].Add( 0x0151, "Mental" );
            ValueLookupTable[0x0047].Add( 0x0152, "Physical" );
            ValueLookupTable[0x0047].Add( 0x0153, "Social" );
            ValueLookupTable[0x005B].Add( 0x0155, "Mailman" );
            ValueLookupTable[0x0051].Add( 0x0168, "Tanktop" );
            ValueLookupTable[0x005B].Add( 0x016E, "GrimReaperHelper" );
            ValueLookupTable[0x004F].Add( 0x0173, "Brim" );
            ValueLookupTable[0x004F].Add( 0x0174, "Brimless" );
            ValueLookupTable[0x004F].Add( 0x0175, "Cap" );
            ValueLookupTable[0x0053].Add( 0x0176, "Jumpsuits" );
            ValueLookupTable[0x0053].Add( 0x0177, "Longdress" );
            ValueLookupTable[0x0053].Add( 0x0178, "Shortdress" );
            ValueLookupTable[0x0053].Add( 0x0179, "Suits" );
            ValueLookupTable[0x004E].Add( 0x017A, "Beard" );
            ValueLookupTable[0x004E].Add( 0x017B, "Goatee" );
            ValueLookupTable[0x004E].Add( 0x017C, "Mustache" );
            ValueLookupTable[0x0052].Add( 0x017D, "Leggings" );
            ValueLookupTable[0x0052].Add( 0x017E, "Jeans" );
            ValueLookupTable[0x0054].Add( 0x017F, "Booties" );
            ValueLookupTable[0x0054].Add( 0x0180, "Boots" );
            ValueLookupTable[0x0054].Add( 0x0181, "Flats" );
            ValueLookupTable[0x0054].Add( 0x0182, "Heels" );
            ValueLookupTable[0x0054].Add( 0x0183, "LaceUpAdult" );
            ValueLookupTable[0x0054].Add( 0x0184, "LaceUpChildren" );
            ValueLookupTable[0x0054].Add( 0x0185, "Loafers" );
            ValueLookupTable[0x0054].Add( 0x0186, "Sandals" );
            ValueLookupTable[0x0054].Add( 0x0187, "Slippers" );
            ValueLookupTable[0x0054].Add( 0x0188, "Sneakers" );
            ValueLookupTable[0x0054].Add( 0x0189, "Wedges" );
            ValueLookupTable[0x0051].Add( 0x018B, "ButtonUps" );
            ValueLookupTable[0x005D].Add( 0x0197, "Misc" );
            ValueLookupTable[0x005F].Add( 0x0198, "Paint" );
            ValueLookupTable[0x005F].Add( 0x0199, "Wallpaper" );
            ValueLookupTable[0x005F].Add( 0x019A, "Tile" );
            ValueLookupTable[0x005F].Add( 0x019B, "Paneling" );
            ValueLookupTable[0x005F].Add( 0x019C, "Masonry" );
            ValueLookupTable[0x005F].Add( 0x019D, "RockAndStone" );
            ValueLookupTable[0x005F].Add( 0x019E, "Siding" );
            ValueLookupTable[0x005F].Add( 0x019F, "Misc" );
            ValueLookupTable[0x0048].Add( 0x01A5, "Hazel" );
            ValueLookupTable[0x0048].Add( 0x01A6, "Honey" );
            ValueLookupTable[0x0048].Add( 0x01A7, "Golden" );
            ValueLookupTable[0x0047].Add( 0x01BD, "Musical" );
            ValueLookupTable[0x0047].Add( 0x01C0, "All" );
            ValueLookupTable[0x0056].Add( 0x01C8, "Basketball" );
            ValueLookupTable[0x0056].Add( 0x01C9, "Chess" );
            ValueLookupTable[0x0056].Add( 0x01CA, "MonkeyBars" );
            ValueLookupTable[0x005D].Add( 0x01D4, "Empty" );
            ValueLookupTable[0x0060].Add( 0x0213, "Leather" );
            ValueLookupTable[0x0060].Add( 0x0214, "Cotton" );
            ValueLookupTable[0x0042].Add( 0x0216, "InReview" );
            ValueLookupTable[0x0061].Add( 0x0217, "Door" );
            ValueLookupTable[0x0061].Add( 0x0218, "Window" );
            ValueLookupTable[0x0061].Add( 0x0219, "Gate" );
            ValueLookupTable[0x0061].Add( 0x021A, "Column" );
            ValueLookupTable[0x0061].Add( 0x021B, "RoofAttachment" );
            ValueLookupTable[0x0061].Add( 0x021C, "Roof" );
            ValueLookupTable[0x0061].Add( 0x021D, "FloorPattern" );
            ValueLookupTable[0x0061].Add( 0x021E, "WallPattern" );
            ValueLookupTable[0x0061].Add( 0x021F, "RoofPattern" );
            ValueLookupTable[0x0061].Add( 0x0220, "Fence" );
            ValueLookupTable[0x0061].Add( 0x0221, "Spandrel" );
            ValueLookupTable[0x0061].Add( 0x0222, "Stair" );
            ValueLookupTable[0x0061].Add( 0x0223, "Railing" );
            ValueLookupTable[0x0061].Add( 0x0224, "Block" );
            ValueLookupTable[0x0061].Add( 0x0225, "Style" );
            ValueLookupTable[0x0061].Add( 0x0226, "Frieze" );
            ValueLookupTable[0x0061].Add( 0x0227, "RoofTrim" );
            ValueLookupTable[0x0061].Add( 0x0228, "Foundation" );
            ValueLookupTable[0x0061].Add( 0x022A, "FloorTrim" );
            ValueLookupTable[0x0061].Add( 0x022B, "WallAttachment" );
            ValueLookupTable[0x0061].Add( 0x022C, "Flower" );
            ValueLookupTable[0x0061].Add( 0x022D, "Shrub" );
            ValueLookupTable[0x0061].Add( 0x022E, "Tree" );
            ValueLookupTable[0x0061].Add( 0x022F, "Rug" );
            ValueLookupTable[0x0061].Add( 0x0230, "Rock" );
            ValueLookupTable[0x0061].Add( 0x0231, "Arch" );
            ValueLookupTable[0x0060].Add( 0x0248, "Synthetic" );
            ValueLookupTable[0x0060].Add( 0x0249, "Silk" );
            ValueLookupTable[0x0060].Add( 0x024A, "Wool" );
            ValueLookupTable[0x0060].Add( 0x024B, "Denim" );
            ValueLookupTable[0x0062].Add( 0x024E, "Animal" );
            ValueLookupTable[0x005B].Add( 0x025F, "OfficeWorker" );
            ValueLookupTable[0x005B].Add( 0x0260, "Suit" );
            ValueLookupTable[0x005B].Add( 0x0261, "Tuxedo" );
            ValueLookupTable[0x005B].Add( 0x0262, "SuperTuxedo" );
            ValueLookupTable[0x005B].Add( 0x0263, "Villain" );
            ValueLookupTable[0x005B].Add( 0x0264, "TactialTurtleneck" );
            ValueLookupTable[0x005B].Add( 0x0265, "MaintainenceWorker" );
            ValueLookupTable[0x005B].Add( 0x0266, "AstronautSuit" );
            ValueLookupTable[0x005B].Add( 0x0267, "SpaceRanger" );
            ValueLookupTable[0x005B].Add( 0x0268, "Smuggler" );
            // A repeated label under a new code is allowed. "Suit" is already registered as 0x0260
            // in this category, and only a repeated code would make Add throw.
            ValueLookupTable[0x005B].Add( 0x0269, "Suit" );
            ValueLookupTable[0x005B].Add( 0x026A, "ConcertOutfit" );
            ValueLookupTable[0x005B].Add( 0x026B, "Cook" );
            ValueLookupTable[0x005B].Add( 0x026C, "Chef" );
            ValueLookupTable[0x005B].Add( 0x026D, "Bartender" );
            ValueLookupTable[0x005B].Add( 0x026E, "CrimeLordHat" );
            ValueLookupTable[0x005B].Add( 0x026F, "CrimeBoss" );
            ValueLookupTable[0x005B].Add( 0x0270, "Hacker" );
            ValueLookupTable[0x005B].Add( 0x0271, "ElbowPatchJacket" );
            ValueLookupTable[0x005B].Add( 0x0272, "InvestigativeJournalist" );
            ValueLookupTable[0x005B].Add( 0x0273, "BlackTurtleneck" );
            ValueLookupTable[0x005B].Add( 0x0274, "ProGamer" );
            ValueLookupTable[0x005B].Add( 0x0275, "Painter" );
            // Several neighbouring codes map to the same label, so a lookup from label back to
            // code would be ambiguous. Lookups only go from code to label.
            ValueLookupTable[0x005B].Add( 0x0276, "Parts" );
            ValueLookupTable[0x005B].Add( 0x0277, "Parts" );
            ValueLookupTable[0x005B].Add( 0x0278, "Party" );
            ValueLookupTable[0x005B].Add( 0x0279, "Parts" );
            ValueLookupTable[0x005B].Add( 0x027A, "Parts" );
            ValueLookupTable[0x005B].Add( 0x027B, "Parts" );
            ValueLookupTable[0x005B].Add( 0x027C, "MaidDEPRECATED" );
            ValueLookupTable[0x005B].Add( 0x027D, "PizzaDelivery" );
            // "Child" here belongs to the Skill category 0x0047. It is a separate entry from the
            // "Child" age code 0x0055 under 0x0044.
            ValueLookupTable[0x0047].Add( 0x0281, "Child" );
            ValueLookupTable[0x0047].Add( 0x028C, "FitnessOrProgramming" );
            ValueLookupTable[0x0061].Add( 0x028D, "Block" );
            ValueLookupTable[0x005B].Add( 0x0293, "Oracle" );
            ValueLookupTable[0x0063].Add( 0x0296, "Short" );
            ValueLookupTable[0x0064].Add( 0x0297, "Wavy" );
            ValueLookupTable[0x0063].Add( 0x0298, "Long" );
            ValueLookupTable[0x0047].Add( 0x02A3, "VideoGaming" );
            ValueLookupTable[0x0047].Add( 0x02A4, "Charisma" );
            ValueLookupTable[0x0047].Add( 0x02A5, "Logic" );
            ValueLookupTable[0x0047].Add( 0x02A6, "RocketScience" );
            ValueLookupTable[0x0047].Add( 0x02A7, "Writing" );
            ValueLookupTable[0x005B].Add( 0x02A8, "Clown" );
            ValueLookupTable[0x005B].Add( 0x02A9, "HotDog" );
            ValueLookupTable[0x005B].Add( 0x02AA, "BlackAndWhiteParty" );
            ValueLookupTable[0x0065].Add( 0x02F1, "Emotional" );
            ValueLookupTable[0x0065].Add( 0x02F2, "Hobbies" );
            ValueLookupTable[0x0065].Add( 0x02F3, "Lifestyle" );
            ValueLookupTable[0x0065].Add( 0x02F4, "Social" );
            ValueLookupTable[0x005B].Add( 0x02F8, "Teenager" );
            ValueLookupTable[0x0066].Add( 0x02F9, "Red" );
            ValueLookupTable[0x0066].Add( 0x02FA, "Yellow" );
            ValueLookupTable[0x0066].Add( 0x02FB, "Olive" );
            ValueLookupTable[0x0067].Add( 0x02FF, "CASPart" );
            ValueLookupTable[0x0061].Add( 0x030E, "Post" );
            ValueLookupTable[0x0058].Add( 0x0311, "Fireplace" );
            ValueLookupTable[0x0061].Add( 0x0313, "Buy" );
            ValueLookupTable[0x0063].Add( 0x0334, "Medium" );
            ValueLookupTable[0x0064].Add( 0x0335, "Curly" );
            ValueLookupTable[0x0064].Add( 0x0336, "Straight" );
            ValueLookupTable[0x0058].Add( 0x0337, "Clutter" );
            ValueLookupTable[0x0058].Add( 0x0338, "WallSculpture" );
            ValueLookupTable[0x005D].Add( 0x0360, "Kids" );
            ValueLookupTable[0x005B].Add( 0x0363, "MasterFisherman" );
            ValueLookupTable[0x005B].Add( 0x0364, "MasterGardener" );
            ValueLookupTable[0x0068].Add( 0x0368, "Dirt" );
            ValueLookupTable[0x0068].Add( 0x0369, "Grass" );
            ValueLookupTable[0x0068].Add( 0x036A, "Stone" );
            ValueLookupTable[0x0068].Add( 0x036B, "Misc" );
            ValueLookupTable[0x005B].Add( 0x0373, "FastFood" );
            ValueLookupTable[0x005B].Add( 0x0374, "Barista" );
            ValueLookupTable[0x005B].Add( 0x0375, "ManualLabor" );
            ValueLookupTable[0x005B].Add( 0x0376, "Retail" );
            ValueLookupTable[0x005B].Add( 0x0377, "Babysitter" );
            ValueLookupTable[0x004B].Add( 0x0380, "Auburn" );
            ValueLookupTable[0x004B].Add( 0x0381, "BlackSaltAndPepper" );
            ValueLookupTable[0x004B].Add( 0x0382, "BrownSaltAndPepper" );
            ValueLookupTable[0x004B].Add( 0x0383, "DarkBlue" );
            ValueLookupTable[0x004B].Add( 0x0384, "DirtyBlond" );
            ValueLookupTable[0x004B].Add( 0x0385, "Green" );
            ValueLookupTable[0x004B].Add( 0x0386, "HotPink" );
            ValueLookupTable[0x004B].Add( 0x0387, "PurplePastel" );
            ValueLookupTable[0x004B].Add( 0x0388, "Turquoise" );
            ValueLookupTable[0x004B].Add( 0x0389, "White" );
            ValueLookupTable[0x0061].Add( 0x038A, "RoofDiagonal" );
            ValueLookupTable[0x0057].Add( 0x0391, "StoveHood" );
            ValueLookupTable[0x0059].Add( 0x0392, "BedDouble" );
            ValueLookupTable[0x0061].Add( 0x0393, "GateDouble" );
            ValueLookupTable[0x0059].Add( 0x0394, "OutdoorBench" );
            ValueLookupTable[0x0059].Add( 0x0395, "OutdoorTable" );
            ValueLookupTable[0x0061].Add( 0x0396, "DoorDouble" );
            ValueLookupTable[0x0061].Add( 0x0397, "RoofChimney" );
            ValueLookupTable[0x0057].Add( 0x0398, "SinkCounter" );
            ValueLookupTable[0x0060].Add( 0x03A4, "Metal" );
            ValueLookupTable[0x0060].Add( 0x03A5, "Silver" );
            ValueLookupTable[0x0047].Add( 0x03A7, "GuitarorComedy" );
            ValueLookupTable[0x0047].Add( 0x03A8, "ViolinorGuitar" );
            ValueLookupTable[0x0051].Add( 0x03AD, "Sweatshirt" );
            ValueLookupTable[0x0051].Add( 0x03AE, "SuitJacket" );
            ValueLookupTable[0x0051].Add( 0x03AF, "Polo" );
            ValueLookupTable[0x0051].Add( 0x03B0, "Brassiere" );
            ValueLookupTable[0x0052].Add( 0x03B1, "Cropped" );
            ValueLookupTable[0x0052].Add( 0x03B2, "Underwear" );
            ValueLookupTable[0x0053].Add( 0x03B3, "Outerwear" );
            ValueLookupTable[0x0053].Add( 0x03B4, "Costume" );
            ValueLookupTable[0x0053].Add( 0x03B5, "Robe" );
            ValueLookupTable[0x0053].Add( 0x03B6, "Lingerie" );
            ValueLookupTable[0x0053].Add( 0x03B7, "Apron" );
            ValueLookupTable[0x0053].Add( 0x03B8, "Overall" );
            ValueLookupTable[0x0053].Add( 0x03B9, "Set" );
            ValueLookupTable[0x0059].Add( 0x03C2, "DiningTableShort" );
            ValueLookupTable[0x0059].Add( 0x03C3, "DiningTableLong" );
            ValueLookupTable[0x0058].Add( 0x03C4, "MirrorWall" );
            ValueLookupTable[0x0058].Add( 0x03C5, "MirrorFreestanding" );
            ValueLookupTable[0x0057].Add( 0x03C6, "CoffeeMaker" );
            ValueLookupTable[0x0057].Add( 0x03C7, "Microwave" );
            ValueLookupTable[0x0056].Add( 0x03C8, "CreativeActivity" );
            ValueLookupTable[0x0056].Add( 0x03C9, "KnowledgeActivity" );
            ValueLookupTable[0x0056].Add( 0x03CA, "ActiveActivity" );
            ValueLookupTable[0x0059].Add( 0x03CB, "BedSingle" );
            ValueLookupTable[0x0057].Add( 0x03CC, "DisposalIndoor" );
            ValueLookupTable[0x0057].Add( 0x03CD, "DisposalOutdoor" );
            ValueLookupTable[0x0061].Add( 0x03CE, "DoorSingle" );
            ValueLookupTable[0x0061].Add( 0x03CF, "RoofAttachmentMisc" );
            ValueLookupTable[0x0061].Add( 0x03D0, "GateSingle" );
            ValueLookupTable[0x0061].Add( 0x03D1, "RoofOrthogonal" );
            ValueLookupTable[0x0058].Add( 0x03D2, "CurtainBlind" );
            ValueLookupTable[0x0058].Add( 0x03D3, "Awning" );
            ValueLookupTable[0x0061].Add( 0x03D5, "WeddingArch" );
            ValueLookupTable[0x0042].Add( 0x03D9, "Country" );
            ValueLookupTable[0x0042].Add( 0x03DA, "Hipster" );
            // A second "Underwear" code in the Bottom category, alongside 0x03B2. Both display
            // with the same name.
            ValueLookupTable[0x0052].Add( 0x0410, "Underwear" );
            ValueLookupTable[0x0069].Add( 0x041E, "Bushy" );
            ValueLookupTable[0x0069].Add( 0x041F, "Thin" );
            ValueLookupTable[0x0069].Add( 0x0420, "Sparse" );
            ValueLookupTable[0x0069].Add( 0x0421, "Medium" );
            ValueLookupTable[0x006A].Add( 0x0422, "Straight" );
            ValueLookupTable[0x006A].Add( 0x0423, "Curved" );
            ValueLookupTable[0x006A].Add( 0x0424, "Arched" );
            // This run adds more codes with repeated labels to the Build category 0x0061. The
            // codes continue upward without reusing any earlier key, which keeps every Add valid.
            ValueLookupTable[0x0061].Add( 0x0426, "Block" );
            ValueLookupTable[0x0061].Add( 0x0427, "Block" );
            ValueLookupTable[0x0061].Add( 0x0428, "Block" );
            ValueLookupTable[0x0061].Add( 0x0429, "Shrub" );
            ValueLookupTable[0x0061].Add( 0x042A, "Shrub" );
            ValueLookupTable[0x0061].Add( 0x042B, "Flower" );
            ValueLookupTable[0x0061].Add( 0x042C, "Flower" );
            ValueLookupTable[0x0061].Add( 0x042D, "Flower" );
            ValueLookupTable[0x0061].Add( 0x042E, "Block" );
            ValueLookupTable[0x0059].Add( 0x042F, "PostcardBoard" );
            // Last registration. Codes above this, or any codes not listed, display "[Unknown]"
            // for their value even when the category name is known.
            ValueLookupTable[0x0059].Add( 0x0430, "ElementDisplay" );
        }
    }
}
