/*
 * Supplies the program's interface texts as static string properties, each of which fetches one
 * named entry through a single shared ResourceManager. The manager is created by the
 * ResourceManager getter on its first use and then reused, and every text property reaches it
 * through that getter. Each read passes resourceCulture to GetString, so the language is decided
 * at the moment of the call. When Culture is set, that culture is used; otherwise the calling
 * thread's CurrentUICulture decides. The class holds no per-instance state.
 */
namespace WindowsFormsDSP
{
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The program's interface texts. The neutral texts (Resource.resx) are English and serve en-US
    /// and an unset language; Resource.zh-CN.resx holds the Chinese. The texts follow
    /// CurrentUICulture, which the callers set from PublicVar.Language, unless Culture is set.
    /// </summary>
    [DebuggerNonUserCode]
    public class Resource
    {
        /// <summary>
        /// Stays null until the first read of any text or of the ResourceManager property. The
        /// getter then creates it, and every property shares it from then on.
        /// </summary>
        private static ResourceManager resourceMan;
        /// <summary>
        /// Null by default, which makes each GetString call use the calling thread's
        /// CurrentUICulture. A non-null value pins every text to that culture, whatever thread
        /// reads it.
        /// </summary>
        private static CultureInfo resourceCulture;

        /// <summary>
        /// Every member is static, so an instance would carry nothing. The internal constructor
        /// keeps code in other assemblies from creating one but leaves it reachable inside this
        /// assembly.
        /// </summary>
        internal Resource()
        {
        }

        /// <summary>
        /// Hidden from IntelliSense unless advanced members are shown. A new value affects only
        /// reads made afterwards. Callers that already stored a text keep the old language until
        /// they read the property again.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                // Assigning null restores the CurrentUICulture behaviour. Assigning zh-CN, for
                // example, makes every later read prefer the Chinese set, even on a thread whose
                // UI culture is en-US.
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Every text property follows this pattern: the key string passed to GetString must equal
        /// the .resx entry name exactly. Renaming the property itself is harmless, but changing its
        /// key literal breaks the lookup without any compile error.
        /// </summary>
        public static string Actions
        {
            get
            {
                // Example: with Culture null and CurrentUICulture en-US, the lookup tries en-US,
                // then its parent cultures, then the neutral set. It returns the neutral entry
                // when no English-specific set exists.
                return ResourceManager.GetString("Actions", resourceCulture);
            }
        }

        public static string Addr
        {
            get
            {
                return ResourceManager.GetString("Addr", resourceCulture);
            }
        }

        public static string Analog
        {
            get
            {
                return ResourceManager.GetString("Analog", resourceCulture);
            }
        }

        public static string AnalogSignal
        {
            get
            {
                // When a key exists in no resource set, the getter returns null rather than the
                // key name. A missing AnalogSignal entry therefore surfaces as a null text, not as
                // a visible placeholder.
                return ResourceManager.GetString("AnalogSignal", resourceCulture);
            }
        }

        public static string Apply
        {
            get
            {
                return ResourceManager.GetString("Apply", resourceCulture);
            }
        }

        public static string ApplyAll
        {
            get
            {
                return ResourceManager.GetString("ApplyAll", resourceCulture);
            }
        }

        public static string ApplySelected
        {
            get
            {
                return ResourceManager.GetString("ApplySelected", resourceCulture);
            }
        }

        public static string Aux
        {
            get
            {
                return ResourceManager.GetString("Aux", resourceCulture);
            }
        }

        public static string Cancel
        {
            get
            {
                // Example: with Culture unset and the thread on zh-CN, the key is looked up in the
                // zh-CN satellite first, then in the parent cultures, then in the neutral set. An
                // entry missing from the Chinese file therefore shows in English instead of
                // failing.
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        public static string CapsLock
        {
            get
            {
                return ResourceManager.GetString("CapsLock", resourceCulture);
            }
        }

        public static string Channel
        {
            get
            {
                return ResourceManager.GetString("Channel", resourceCulture);
            }
        }

        public static string Concise
        {
            get
            {
                return ResourceManager.GetString("Concise", resourceCulture);
            }
        }

        public static string CRCCheckError
        {
            get
            {
                // The key keeps its exact capitalisation, CRCCheckError. A .resx entry named
                // CrcCheckError would not match, and unless another set holds the exact name the
                // getter returns null.
                return ResourceManager.GetString("CRCCheckError", resourceCulture);
            }
        }

        public static string Damp
        {
            get
            {
                return ResourceManager.GetString("Damp", resourceCulture);
            }
        }

        public static string Debug
        {
            get
            {
                return ResourceManager.GetString("Debug", resourceCulture);
            }
        }

        public static string Delay
        {
            get
            {
                return ResourceManager.GetString("Delay", resourceCulture);
            }
        }

        public static string Detailed
        {
            get
            {
                return ResourceManager.GetString("Detailed", resourceCulture);
            }
        }

        public static string Device
        {
            get
            {
                // A culture with no satellite file, such as fr-FR, falls through its parent chain
                // to the neutral set. It therefore receives the neutral text rather than null.
                return ResourceManager.GetString("Device", resourceCulture);
            }
        }

        public static string DeviceName
        {
            get
            {
                return ResourceManager.GetString("DeviceName", resourceCulture);
            }
        }

        public static string Digital
        {
            get
            {
                return ResourceManager.GetString("Digital", resourceCulture);
            }
        }

        public static string DigitalSignal
        {
            get
            {
                return ResourceManager.GetString("DigitalSignal", resourceCulture);
            }
        }

        public static string Disable
        {
            get
            {
                return ResourceManager.GetString("Disable", resourceCulture);
            }
        }

        public static string DownloadFolder
        {
            get
            {
                return ResourceManager.GetString("DownloadFolder", resourceCulture);
            }
        }

        public static string Enabled
        {
            get
            {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }

        public static string EnvoCallSure
        {
            get
            {
                // The key literal is used exactly as written. EnvoCallSure and the Envr entries
                // are separate keys, and each must exist under exactly its own name in the .resx
                // files.
                return ResourceManager.GetString("EnvoCallSure", resourceCulture);
            }
        }

        public static string EnvoWriteSure
        {
            get
            {
                return ResourceManager.GetString("EnvoWriteSure", resourceCulture);
            }
        }

        public static string Envr
        {
            get
            {
                return ResourceManager.GetString("Envr", resourceCulture);
            }
        }

        public static string EnvrFile
        {
            get
            {
                return ResourceManager.GetString("EnvrFile", resourceCulture);
            }
        }

        public static string EnvrRead
        {
            get
            {
                return ResourceManager.GetString("EnvrRead", resourceCulture);
            }
        }

        public static string EnvrVerify
        {
            get
            {
                return ResourceManager.GetString("EnvrVerify", resourceCulture);
            }
        }

        public static string EnvrWrite
        {
            get
            {
                return ResourceManager.GetString("EnvrWrite", resourceCulture);
            }
        }

        public static string Error
        {
            get
            {
                // The getter does not check its result. String concatenation treats a null text as
                // empty, but String.Format with a null format argument throws
                // ArgumentNullException.
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

        public static string ErrorCancel
        {
            get
            {
                return ResourceManager.GetString("ErrorCancel", resourceCulture);
            }
        }

        public static string ExportCancel
        {
            get
            {
                return ResourceManager.GetString("ExportCancel", resourceCulture);
            }
        }

        public static string FileExported
        {
            get
            {
                return ResourceManager.GetString("FileExported", resourceCulture);
            }
        }

        public static string FileImported
        {
            get
            {
                return ResourceManager.GetString("FileImported", resourceCulture);
            }
        }

        public static string FileLength
        {
            get
            {
                return ResourceManager.GetString("FileLength", resourceCulture);
            }
        }

        public static string FileSave
        {
            get
            {
                return ResourceManager.GetString("FileSave", resourceCulture);
            }
        }

        public static string FIRRequ
        {
            get
            {
                // The literal FIRRequ is not checked by the compiler against the .resx files. Any
                // rename of the entry has to be mirrored here by hand.
                return ResourceManager.GetString("FIRRequ", resourceCulture);
            }
        }

        public static string Frequency
        {
            get
            {
                return ResourceManager.GetString("Frequency", resourceCulture);
            }
        }

        public static string Fresh
        {
            get
            {
                return ResourceManager.GetString("Fresh", resourceCulture);
            }
        }

        public static string Gain
        {
            get
            {
                return ResourceManager.GetString("Gain", resourceCulture);
            }
        }

        public static string HardVer
        {
            get
            {
                return ResourceManager.GetString("HardVer", resourceCulture);
            }
        }

        public static string HexFile
        {
            get
            {
                return ResourceManager.GetString("HexFile", resourceCulture);
            }
        }

        public static string Impedance
        {
            get
            {
                return ResourceManager.GetString("Impedance", resourceCulture);
            }
        }

        public static string ImportCancel
        {
            get
            {
                return ResourceManager.GetString("ImportCancel", resourceCulture);
            }
        }

        public static string ImportTaps
        {
            get
            {
                return ResourceManager.GetString("ImportTaps", resourceCulture);
            }
        }

        public static string Index
        {
            get
            {
                return ResourceManager.GetString("Index", resourceCulture);
            }
        }

        public static string Interrupted
        {
            get
            {
                return ResourceManager.GetString("Interrupted", resourceCulture);
            }
        }

        public static string IntputAlign
        {
            get
            {
                // The spelling Intput is part of the lookup key. The .resx entries for this group
                // must carry the same spelling, and changing it on only one side makes the getter
                // return null.
                return ResourceManager.GetString("IntputAlign", resourceCulture);
            }
        }

        public static string IntputEqualizer
        {
            get
            {
                return ResourceManager.GetString("IntputEqualizer", resourceCulture);
            }
        }

        public static string IntputEqualizerPre
        {
            get
            {
                return ResourceManager.GetString("IntputEqualizerPre", resourceCulture);
            }
        }

        public static string IntputEqualizerPst
        {
            get
            {
                return ResourceManager.GetString("IntputEqualizerPst", resourceCulture);
            }
        }

        public static string IntputEqualizerUse
        {
            get
            {
                return ResourceManager.GetString("IntputEqualizerUse", resourceCulture);
            }
        }

        public static string IntputSignal
        {
            get
            {
                return ResourceManager.GetString("IntputSignal", resourceCulture);
            }
        }

        public static string Limiter
        {
            get
            {
                return ResourceManager.GetString("Limiter", resourceCulture);
            }
        }

        public static string LimiterFilter
        {
            get
            {
                return ResourceManager.GetString("LimiterFilter", resourceCulture);
            }
        }

        public static string LimiterPeak
        {
            get
            {
                return ResourceManager.GetString("LimiterPeak", resourceCulture);
            }
        }

        public static string LinkGroup
        {
            get
            {
                // A read made on a worker thread uses that thread's CurrentUICulture, which can
                // differ from the UI thread's unless Culture is set. The same property can
                // therefore return different languages on different threads.
                return ResourceManager.GetString("LinkGroup", resourceCulture);
            }
        }

        public static string LinkID
        {
            get
            {
                return ResourceManager.GetString("LinkID", resourceCulture);
            }
        }

        public static string LinkNot
        {
            get
            {
                return ResourceManager.GetString("LinkNot", resourceCulture);
            }
        }

        public static string LinkState
        {
            get
            {
                return ResourceManager.GetString("LinkState", resourceCulture);
            }
        }

        public static string LinkYes
        {
            get
            {
                return ResourceManager.GetString("LinkYes", resourceCulture);
            }
        }

        public static string ListExport
        {
            get
            {
                return ResourceManager.GetString("ListExport", resourceCulture);
            }
        }

        public static string ListImport
        {
            get
            {
                return ResourceManager.GetString("ListImport", resourceCulture);
            }
        }

        public static string ListReset
        {
            get
            {
                return ResourceManager.GetString("ListReset", resourceCulture);
            }
        }

        public static string LoadEnvr
        {
            get
            {
                return ResourceManager.GetString("LoadEnvr", resourceCulture);
            }
        }

        public static string LoadPreset
        {
            get
            {
                // Passing a null culture to GetString is the documented way to request
                // CurrentUICulture. That is why the getters need no branch for the case where
                // Culture is unset.
                return ResourceManager.GetString("LoadPreset", resourceCulture);
            }
        }

        public static string Locked
        {
            get
            {
                return ResourceManager.GetString("Locked", resourceCulture);
            }
        }

        public static string Locking
        {
            get
            {
                return ResourceManager.GetString("Locking", resourceCulture);
            }
        }

        public static string LockUn
        {
            get
            {
                return ResourceManager.GetString("LockUn", resourceCulture);
            }
        }

        public static string Magnitude
        {
            get
            {
                return ResourceManager.GetString("Magnitude", resourceCulture);
            }
        }

        public static string MasterAnalog
        {
            get
            {
                return ResourceManager.GetString("MasterAnalog", resourceCulture);
            }
        }

        public static string MasterDigital
        {
            get
            {
                return ResourceManager.GetString("MasterDigital", resourceCulture);
            }
        }

        public static string MaxTaps
        {
            get
            {
                // If the neutral resources for the base name cannot be found in the assembly at
                // all, GetString throws MissingManifestResourceException instead of returning
                // null. A missing resource file fails loudly, while a missing key fails quietly.
                return ResourceManager.GetString("MaxTaps", resourceCulture);
            }
        }

        public static string McuVerify
        {
            get
            {
                return ResourceManager.GetString("McuVerify", resourceCulture);
            }
        }

        public static string McuWrite
        {
            get
            {
                return ResourceManager.GetString("McuWrite", resourceCulture);
            }
        }

        public static string Mixer
        {
            get
            {
                return ResourceManager.GetString("Mixer", resourceCulture);
            }
        }

        public static string Model
        {
            get
            {
                return ResourceManager.GetString("Model", resourceCulture);
            }
        }

        public static string Mute
        {
            get
            {
                return ResourceManager.GetString("Mute", resourceCulture);
            }
        }

        public static string NName
        {
            get
            {
                // A key may be missing from the zh-CN satellite; the lookup then falls through to
                // the neutral set. Each key therefore needs a neutral entry, and a Chinese entry
                // is optional.
                return ResourceManager.GetString("NName", resourceCulture);
            }
        }

        public static string NoAction
        {
            get
            {
                return ResourceManager.GetString("NoAction", resourceCulture);
            }
        }

        public static string NoiseThreshold
        {
            get
            {
                return ResourceManager.GetString("NoiseThreshold", resourceCulture);
            }
        }

        public static string NotResp
        {
            get
            {
                return ResourceManager.GetString("NotResp", resourceCulture);
            }
        }

        public static string Num
        {
            get
            {
                return ResourceManager.GetString("Num", resourceCulture);
            }
        }

        public static string Offline
        {
            get
            {
                return ResourceManager.GetString("Offline", resourceCulture);
            }
        }

        public static string OK
        {
            get
            {
                // Example: with Culture set to en-US and the thread on zh-CN, the pinned culture
                // wins. The lookup starts at en-US, finds no satellite, and returns the neutral
                // entry.
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }

        public static string OnlyAnalog
        {
            get
            {
                return ResourceManager.GetString("OnlyAnalog", resourceCulture);
            }
        }

        public static string OnlyDigital
        {
            get
            {
                return ResourceManager.GetString("OnlyDigital", resourceCulture);
            }
        }

        public static string OpCopy
        {
            get
            {
                return ResourceManager.GetString("OpCopy", resourceCulture);
            }
        }

        public static string OpenDevice
        {
            get
            {
                return ResourceManager.GetString("OpenDevice", resourceCulture);
            }
        }

        public static string OpenFolder
        {
            get
            {
                return ResourceManager.GetString("OpenFolder", resourceCulture);
            }
        }

        public static string OpenGroup
        {
            get
            {
                return ResourceManager.GetString("OpenGroup", resourceCulture);
            }
        }

        public static string OpExport
        {
            get
            {
                return ResourceManager.GetString("OpExport", resourceCulture);
            }
        }

        public static string OpImport
        {
            get
            {
                return ResourceManager.GetString("OpImport", resourceCulture);
            }
        }

        public static string OpPaste
        {
            get
            {
                // The properties are ordered by key name, but the order has no effect on lookup. A
                // new text needs a property whose key literal matches a new entry in the neutral
                // .resx file.
                return ResourceManager.GetString("OpPaste", resourceCulture);
            }
        }

        public static string Option
        {
            get
            {
                return ResourceManager.GetString("Option", resourceCulture);
            }
        }

        public static string Output
        {
            get
            {
                return ResourceManager.GetString("Output", resourceCulture);
            }
        }

        public static string OutputEqualizer
        {
            get
            {
                return ResourceManager.GetString("OutputEqualizer", resourceCulture);
            }
        }

        public static string OutputEqualizerPre
        {
            get
            {
                return ResourceManager.GetString("OutputEqualizerPre", resourceCulture);
            }
        }

        public static string Password
        {
            get
            {
                // Lookup matches the whole key name exactly. Password, PasswordPresetVerify,
                // PasswordProtected and PasswordVerify are four unrelated entries despite the
                // shared prefix.
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }

        public static string PasswordPresetVerify
        {
            get
            {
                return ResourceManager.GetString("PasswordPresetVerify", resourceCulture);
            }
        }

        public static string PasswordProtected
        {
            get
            {
                return ResourceManager.GetString("PasswordProtected", resourceCulture);
            }
        }

        public static string PasswordVerify
        {
            get
            {
                return ResourceManager.GetString("PasswordVerify", resourceCulture);
            }
        }

        public static string PeakCurrent
        {
            get
            {
                return ResourceManager.GetString("PeakCurrent", resourceCulture);
            }
        }

        public static string PeakVoltage
        {
            get
            {
                return ResourceManager.GetString("PeakVoltage", resourceCulture);
            }
        }

        public static string PEQOut
        {
            get
            {
                return ResourceManager.GetString("PEQOut", resourceCulture);
            }
        }

        public static string Phase
        {
            get
            {
                return ResourceManager.GetString("Phase", resourceCulture);
            }
        }

        public static string Preset
        {
            get
            {
                return ResourceManager.GetString("Preset", resourceCulture);
            }
        }

        public static string PresetCallSure
        {
            get
            {
                return ResourceManager.GetString("PresetCallSure", resourceCulture);
            }
        }

        public static string PresetCase
        {
            get
            {
                return ResourceManager.GetString("PresetCase", resourceCulture);
            }
        }

        public static string PresetDefaultWriteSure
        {
            get
            {
                // A thread on a specific culture other than zh-CN, such as zh-TW or zh-SG, never
                // reaches the zh-CN file, because a specific culture is never another culture's
                // parent. Such a thread receives the neutral text.
                return ResourceManager.GetString("PresetDefaultWriteSure", resourceCulture);
            }
        }

        public static string PresetFile
        {
            get
            {
                return ResourceManager.GetString("PresetFile", resourceCulture);
            }
        }

        public static string PresetGroupWriteSure
        {
            get
            {
                return ResourceManager.GetString("PresetGroupWriteSure", resourceCulture);
            }
        }

        public static string PresetManager
        {
            get
            {
                return ResourceManager.GetString("PresetManager", resourceCulture);
            }
        }

        public static string PresetNotSuitable
        {
            get
            {
                return ResourceManager.GetString("PresetNotSuitable", resourceCulture);
            }
        }

        public static string PresetRead
        {
            get
            {
                return ResourceManager.GetString("PresetRead", resourceCulture);
            }
        }

        public static string PresetReload
        {
            get
            {
                return ResourceManager.GetString("PresetReload", resourceCulture);
            }
        }

        public static string PresetVerify
        {
            get
            {
                return ResourceManager.GetString("PresetVerify", resourceCulture);
            }
        }

        public static string PresetWrite
        {
            get
            {
                return ResourceManager.GetString("PresetWrite", resourceCulture);
            }
        }

        public static string PresetWriteSure
        {
            get
            {
                // Each call reads resourceCulture afresh. Reading this property twice within one
                // operation can return two languages if Culture changes in between.
                return ResourceManager.GetString("PresetWriteSure", resourceCulture);
            }
        }

        public static string Progress
        {
            get
            {
                return ResourceManager.GetString("Progress", resourceCulture);
            }
        }

        public static string Protection
        {
            get
            {
                return ResourceManager.GetString("Protection", resourceCulture);
            }
        }

        public static string ProtocolID
        {
            get
            {
                return ResourceManager.GetString("ProtocolID", resourceCulture);
            }
        }

        public static string QValue
        {
            get
            {
                return ResourceManager.GetString("QValue", resourceCulture);
            }
        }

        public static string Rate
        {
            get
            {
                return ResourceManager.GetString("Rate", resourceCulture);
            }
        }

        public static string Read
        {
            get
            {
                return ResourceManager.GetString("Read", resourceCulture);
            }
        }

        public static string ReadSuccess
        {
            get
            {
                return ResourceManager.GetString("ReadSuccess", resourceCulture);
            }
        }

        public static string Ready
        {
            get
            {
                return ResourceManager.GetString("Ready", resourceCulture);
            }
        }

        public static string ReallyOpen
        {
            get
            {
                // The getter takes no arguments and returns the stored text unchanged. Any
                // formatting of the text is left to the caller.
                return ResourceManager.GetString("ReallyOpen", resourceCulture);
            }
        }

        public static string ReMove
        {
            get
            {
                return ResourceManager.GetString("ReMove", resourceCulture);
            }
        }

        public static string Removed
        {
            get
            {
                return ResourceManager.GetString("Removed", resourceCulture);
            }
        }

        public static string Reset
        {
            get
            {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }

        public static string RmsCurrent
        {
            get
            {
                return ResourceManager.GetString("RmsCurrent", resourceCulture);
            }
        }

        public static string RmsVoltage
        {
            get
            {
                return ResourceManager.GetString("RmsVoltage", resourceCulture);
            }
        }

        public static string SampleRate
        {
            get
            {
                return ResourceManager.GetString("SampleRate", resourceCulture);
            }
        }

        public static string SavePreset
        {
            get
            {
                return ResourceManager.GetString("SavePreset", resourceCulture);
            }
        }

        public static string Scan
        {
            get
            {
                return ResourceManager.GetString("Scan", resourceCulture);
            }
        }

        public static string Schme
        {
            get
            {
                // A Chinese entry missing for one key in the Schme group shows just that text in
                // English, while the other keys still come from the Chinese set.
                return ResourceManager.GetString("Schme", resourceCulture);
            }
        }

        public static string SchmeFile
        {
            get
            {
                return ResourceManager.GetString("SchmeFile", resourceCulture);
            }
        }

        public static string SchmeRead
        {
            get
            {
                return ResourceManager.GetString("SchmeRead", resourceCulture);
            }
        }

        public static string SchmeVerify
        {
            get
            {
                return ResourceManager.GetString("SchmeVerify", resourceCulture);
            }
        }

        public static string SchmeWrite
        {
            get
            {
                return ResourceManager.GetString("SchmeWrite", resourceCulture);
            }
        }

        public static string Select
        {
            get
            {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }

        public static string SelectFolder
        {
            get
            {
                return ResourceManager.GetString("SelectFolder", resourceCulture);
            }
        }

        public static string Serial
        {
            get
            {
                // The manager loads each culture's resource set the first time that culture is
                // needed and keeps it. After a switch to a new culture, only the first read pays
                // for loading the satellite.
                return ResourceManager.GetString("Serial", resourceCulture);
            }
        }

        public static string Series
        {
            get
            {
                return ResourceManager.GetString("Series", resourceCulture);
            }
        }

        public static string Setting
        {
            get
            {
                return ResourceManager.GetString("Setting", resourceCulture);
            }
        }

        public static string SignalRoute
        {
            get
            {
                return ResourceManager.GetString("SignalRoute", resourceCulture);
            }
        }

        public static string SignalSource
        {
            get
            {
                return ResourceManager.GetString("SignalSource", resourceCulture);
            }
        }

        public static string Sleep
        {
            get
            {
                return ResourceManager.GetString("Sleep", resourceCulture);
            }
        }

        public static string Slope
        {
            get
            {
                return ResourceManager.GetString("Slope", resourceCulture);
            }
        }

        public static string SoureImport
        {
            get
            {
                // The key literal stands as written. The neutral and zh-CN .resx files must both
                // use this exact name for their texts to be found.
                return ResourceManager.GetString("SoureImport", resourceCulture);
            }
        }

        public static string Standby
        {
            get
            {
                return ResourceManager.GetString("Standby", resourceCulture);
            }
        }

        public static string Start
        {
            get
            {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }

        public static string StartFlagError
        {
            get
            {
                // Each getter goes through the static ResourceManager property, not the
                // resourceMan field. The lazy creation therefore runs before the first lookup,
                // whichever text is read first.
                return ResourceManager.GetString("StartFlagError", resourceCulture);
            }
        }

        public static string State
        {
            get
            {
                return ResourceManager.GetString("State", resourceCulture);
            }
        }

        public static string Status
        {
            get
            {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }

        public static string Stop
        {
            get
            {
                return ResourceManager.GetString("Stop", resourceCulture);
            }
        }

        public static string StopAll
        {
            get
            {
                return ResourceManager.GetString("StopAll", resourceCulture);
            }
        }

        public static string Stopped
        {
            get
            {
                return ResourceManager.GetString("Stopped", resourceCulture);
            }
        }

        public static string StopSelected
        {
            get
            {
                return ResourceManager.GetString("StopSelected", resourceCulture);
            }
        }

        public static string Taps
        {
            get
            {
                // An empty string stored for a key is returned as an empty string and is not
                // replaced by the neutral text. Fallback happens only when the key is absent from
                // the culture's set.
                return ResourceManager.GetString("Taps", resourceCulture);
            }
        }

        public static string Temperature
        {
            get
            {
                return ResourceManager.GetString("Temperature", resourceCulture);
            }
        }

        public static string Threshold
        {
            get
            {
                return ResourceManager.GetString("Threshold", resourceCulture);
            }
        }

        public static string TimeAttack
        {
            get
            {
                return ResourceManager.GetString("TimeAttack", resourceCulture);
            }
        }

        public static string TimeHold
        {
            get
            {
                return ResourceManager.GetString("TimeHold", resourceCulture);
            }
        }

        public static string TimeRele
        {
            get
            {
                return ResourceManager.GetString("TimeRele", resourceCulture);
            }
        }

        public static string Tips
        {
            get
            {
                return ResourceManager.GetString("Tips", resourceCulture);
            }
        }

        public static string TipsCopy
        {
            get
            {
                // Culture applies to all properties at once; there is no per-text override. One
                // text cannot be shown in another language without changing the culture for every
                // read.
                return ResourceManager.GetString("TipsCopy", resourceCulture);
            }
        }

        public static string TryAgain
        {
            get
            {
                return ResourceManager.GetString("TryAgain", resourceCulture);
            }
        }

        public static string Type
        {
            get
            {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }

        public static string ViewOption
        {
            get
            {
                return ResourceManager.GetString("ViewOption", resourceCulture);
            }
        }

        public static string ViewSet
        {
            get
            {
                // A thread on the invariant culture goes straight to the neutral set, since the
                // invariant culture is the end of every fallback chain.
                return ResourceManager.GetString("ViewSet", resourceCulture);
            }
        }

        public static string Volume
        {
            get
            {
                return ResourceManager.GetString("Volume", resourceCulture);
            }
        }

        public static string Write
        {
            get
            {
                return ResourceManager.GetString("Write", resourceCulture);
            }
        }

        public static string WriteSuccess
        {
            get
            {
                return ResourceManager.GetString("WriteSuccess", resourceCulture);
            }
        }

        public static string Yes
        {
            get
            {
                // Last of the text properties. A new one can be added among them with its own key,
                // and the manager and culture members need no change.
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }

        /// <summary>
        /// Hidden from IntelliSense unless advanced members are shown. Callers can use it to look
        /// up keys that have no typed property, for example by calling GetString with a computed
        /// name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                // Checked on each access. The manager is built once and the same instance is
                // returned afterwards, so its per-culture resource-set cache serves every
                // property.
                if (resourceMan == null)
                {
                    // The base name is a string literal that must match the manifest name the
                    // build gives the neutral .resources. Moving or renaming the .resx without
                    // updating it still compiles, but every lookup then throws
                    // MissingManifestResourceException. Passing this class's own assembly makes
                    // the manager look for satellite assemblies, such as the zh-CN one, alongside
                    // it.
                    resourceMan = new ResourceManager("WindowsFormsDSP.Resource", typeof(WindowsFormsDSP.Resource).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
