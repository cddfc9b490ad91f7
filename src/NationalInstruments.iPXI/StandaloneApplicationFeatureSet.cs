/*
 * Configures the shell for a standalone application by trimming what the composition framework
 * offers. Exports whose identifiers appear in a fixed list are rejected, licensed exports are
 * accepted or rejected by license identifier, a fixed set of commands is removed, and every tool
 * window is refused. It also supplies the display name, a title-bar icon picked from a multi-frame
 * icon resource, project file settings and usage-logging answers. The startup info object creates
 * it, and the shell then calls its overrides during composition and startup. The filter lists are
 * filled at construction and only read afterwards.
 */
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.DataManagement;
using NationalInstruments.DataManagement.Design;
using NationalInstruments.ProjectExplorer;
using NationalInstruments.Shell;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using NationalInstruments.ContextualHelp;
using NationalInstruments.Compiler;
using NationalInstruments.Core.UndoRedo;
using System.Collections;
using NationalInstruments.SourceModel.Envoys;
using NationalInstruments.UsageDataLogging;
using NationalInstruments.FeatureToggles;
using NationalInstruments.Design;

namespace NationalInstruments.InteractivePXI
{
    /// <summary>Implements the feature set for the application.</summary>
    public class StandaloneApplicationFeatureSet : ApplicationFeatureSet, IUsageDataLoggingClient
    {
        /// <summary>
        /// Target frame for the title-bar icon is 16 pixels wide at 32 bits per pixel; see
        /// ApplicationIcon.
        /// </summary>
        private const int PreferredIconSize = 16;
        private const int PreferredBitsPerPixel = 32;
        /// <summary>
        /// Preference key that InitializePreferences reads and then writes back.
        /// </summary>
        private const string RFmxSelfCalAllowed = "RFmxSelfCalAllowed";
        private const string SFPLicenseComplianceClientName = "RFmx SFP";

        /// <summary>
        /// Holds one tool window id, exposed through AllowedToolWindows; entries are compared by
        /// Guid value, so the brace style and letter case of the string do not matter.
        /// </summary>
        private readonly HashSet<Guid> _allowedToolWindows = new HashSet<Guid>
        {
            new Guid("{93F86101-6C34-42ED-8688-9D7C421B8A81}")};

        /// <summary>
        /// License identifiers that make a licensed export selectable; FilterLicensedExport checks
        /// this set before the unwanted one, so it wins when a part lists both.
        /// </summary>
        private readonly HashSet<string> _allowedLicenses = new HashSet<string>
        {
            "{122FDEB4-55AB-4C2D-93C4-237758491FD5}" //Measurement Companion add-on.
        };

        /// <summary>
        /// Export identifiers that FilterExport rejects; filled once in the constructor and matched
        /// with exact, case-sensitive string comparison, so each entry must match the export
        /// identifier's letter case.
        /// </summary>
        private readonly IList<string> _unwantedFeatures;

        /// <summary>
        /// License identifiers whose presence rejects a licensed export, unless an allowed license
        /// is also listed.
        /// </summary>
        private readonly HashSet<string> _unwantedLicenses = new HashSet<string>
        {
            "{5721175B-8D92-4D21-87D3-2BB28F27F65B}", //MultiProductLocal
            "{1B1C88D5-AAE5-42DA-8329-4BA3187BD456}"  //MultiProductNtlv
        };

        /// <summary>
        /// Initialized once per instance from GetVisibleFeatureToggles, which returns an empty
        /// list, so no toggle name counts as visible in FilterFeatureToggleMetadata.
        /// </summary>
        private IList<string> AllowedFeatureToggles { get; } = GetVisibleFeatureToggles();

        /// <summary>Initializes a new instance of the <see cref="StandaloneApplicationFeatureSet"/> class.  </summary>
        /// <param name="startupInfo">The startup information containing the <see cref="NationalInstruments.Shell.SplashScreenManager"/> and argument parsing.</param>
        public StandaloneApplicationFeatureSet(StartupInfo startupInfo)
            : base(startupInfo)
        {
            // Definition of unwanted features - allows us to remove these features from the composition.
            this._unwantedFeatures = new List<string>
            {
                // Skipping RFmx save and open selection dialog.
                 @"ProductLevel:Full",

                // Skipping startpage
                "{6C99C9B3-D84E-48AA-A3E6-44E5AFD96D94}",

                // Skipping toolWindows
                "{9C5A2F8B-F973-434C-BA81-D994D6AFD5F1}",
                "{47C2972E-D1AD-445C-B168-CB61FFA094A7}", // output log.
                "{3E2022E7-1BDA-46A0-BFD6-828568F6B5BF}", // project explorer.
                "{333BFD57-012D-4C42-8BFF-58B4F6ABD0E3}", // scatterPlot.
                "{AB3A5AD1-DEF4-4620-88FF-E50EB853CF09}", // spectrum plot.
                "{754FEC40-8FD2-4409-9C0E-BC037F35A3AE}", // task properties.
                "{0A7D75B8-6132-4F4A-AD29-D4A81E5191BA}", // performance log.
                "{8657F6D9-F091-4C05-9173-326F34A0DDB7}", // data TableVisualizerWindowTypeRegistration.

                // Skipping LevelToolsWindow.
                "{8743E22D-704C-4944-94BB-70EE3793F561}",

                // Skipping EdgeTriggerExplanationToolWindowType.
                "{7D71B6C4-5E87-47C4-99DE-8A0AEA6B0D73}",

                // Skipping InvalidMeasurementsToolWindowType.
                "{F5AF74FC-9D73-47B3-960B-9BF8AA829522}",

                // Hiding hardware services.
                "{7B4ED3BC-CF75-4994-9D5E-26A4BA71DB06}",
                "{F8D6F912-34FA-4E16-9805-FB19978D738D}",
                "{055D9DFB-D9A2-4347-A240-5CBC3225ECEE}",
                "{A5EE7BA6-2000-4E91-82C3-71032F94ACF7}",
                "{BF2C02EB-0E19-4AD3-A912-F49D06F49705}",
                "{E0F1A31A-B077-4841-AD19-8F37F0AFA53E}",
                "{FC84DC87-AE4D-4E77-B5A1-04E9F8FFD520}",
                "{7C2C827F-4A93-404A-9C31-55E993F29671}",
                "{9FB4B324-A39C-4301-8F98-0ADA5B8A04CA}",
                "{989BC40F-5590-4752-98B6-C5C490813990}",
                "{00F06E12-B888-4854-BCDE-80399C8F4585}",
                "{E24ADA75-3AF0-49c4-957E-016DCAD0EC88}",
                "{37844535-3C55-4211-AB4B-5BFE500D5E47}"
            };
        }

        /// <summary>
        /// Returns the field itself, not a copy, so callers that change the set change what this
        /// instance holds.
        /// </summary>
        public HashSet<Guid> AllowedToolWindows
        {
            get
            {
                return _allowedToolWindows;
            }
        }

        // Enables multiple projects.
        public override bool SingleProjectOnly
        {
            get
            {
                return false;
            }
        }

        public override string ApplicationDisplayName => @"RFmx Soft Front Panel";

        // The application's icon is displayed in the title bar.
        public override PlatformImage ApplicationIcon
        {
            get
            {
                Uri uri;
                // TryCreate only checks the URI's syntax; it does not look up the icon resource in
                // the assembly.
                if (Uri.TryCreate("pack://application:,,,/NationalInstruments.iPXI;component/resources/images/niRFSigAn.ico", UriKind.RelativeOrAbsolute, out uri))
                {
                    // PreservePixelFormat keeps each frame's stored bit depth, so the BitsPerPixel
                    // test below sees the format as stored in the icon.
                    var decoder = BitmapDecoder.Create(uri, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
                    // Example: with frames of 32px at 32bpp and 16px at 8bpp, no frame passes both
                    // tests, so the 16px frame is taken as the narrowest.
                    var frames = decoder.Frames;

                    // First, try to find the desired icon:
                    var preferredFrame =
                        frames.FirstOrDefault(
                            f => Math.Abs(f.Width - PreferredIconSize) <= double.Epsilon && f.Format.BitsPerPixel == PreferredBitsPerPixel);

                    // If the exact desired icon is not available, take the smallest one:
                    preferredFrame = preferredFrame ?? frames.OrderBy(f => f.Width).First();

                    // The explicit cast is used to create an implicit conversion to PlatformImage.
                    return (BitmapSource)preferredFrame;
                }

                // Reached only when the URI string fails to parse; casting null to ImageSource
                // lets it convert to PlatformImage.
                return (ImageSource)null;
            }
        }

        /// <summary>
        /// A new array is built on each read; it covers file, edit, undo and redo, save, open,
        /// project and context-help commands.
        /// </summary>
        public override IEnumerable<ICommandEx> CommandsToRemove
        {
            get
            {
                return new[]
                {
                    DocumentCustomCommandContentProvider.ImportDataMenuCommand,
                    MenuPathCommands.DataMenu,
                    MenuPathCommands.RunMenu,
                    MenuPathCommands.ViewMenu,
                    MenuPathCommands.FileRenameMenu,
                    MenuPathCommands.FileOpenMenu,
                    ShellCommands.CloseActiveDocumentWindow,
                    ShellCommands.CloseAllDocuments,
                    ShellCommands.NewProject,
                    ShellCommands.Print,
                    ShellCommands.ShowExamplesCommand,
                    ProjectExplorerCommands.Duplicate,
                    ShellCommands.Float,
                    ShellCommands.AddFileToProject,
                    ShellCommands.AddFileGroupCommand,
                    ShellCommands.ProjectGroupCommand,
                    ShellCommands.CloseProject,
                    ShellCommands.OpenProject,
                    ShellCommands.Open,
                    ShellCommands.SaveAll,
                    ShellCommands.SaveProject,
                    DocumentCommands.SaveDocument,
                    DocumentCommands.Undo,
                    DocumentCommands.Redo,
                    DocumentCommands.Cut,
                    DocumentCommands.Copy,
                    DocumentCommands.Paste,
                    DocumentCommands.Delete,
                    DocumentCommands.SelectAll,
                    HelpCommonHelpers.ContextHelpNoToggleApplicationCommand,
                    HelpCommonHelpers.ContextHelpToggleCommand,
                    HelpCommonHelpers.ReferenceHelpMenuCommand,
                    HelpCommonHelpers.ToggleOverlayHelpCommand
                };
            }
        }

        public override bool UsesSingleDirectoryProjects
        {
            get
            {
                return false;
            }
        }

        public override bool EnableProjectSupport
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the file dialog filter from a fixed label and ProjectExtension, so changing the
        /// extension also changes the filter.
        /// </summary>
        public override string ProjectFileNamePattern
        {
            get
            {
                return StringUtilities.MakeFileNameFilter("RFmx Project", this.ProjectExtension);
            }
        }

        public override string ProjectExtension
        {
            get
            {
                return ".RFmxproj";
            }
        }

        /// <summary>
        /// This and the next three members implement IUsageDataLoggingClient, and each returns a
        /// fixed value.
        /// </summary>
        public UsageDataLoggingMechanism UsageDataLoggingMechanism
        {
            get { return UsageDataLoggingMechanism.CommandLineParameter; }
        }

        public bool SupportsLicenseCompliance
        {
            get { return true; }
        }

        public bool SupportsUserFeedback
        {
            get { return true; }
        }

        public string LicenseComplianceClientName
        {
            get { return SFPLicenseComplianceClientName; }
        }

        // Overrides application strings shown in the user interface.
        public override string GetApplicationString(string identifier)
        {
            // Only this identifier is overridden; any other value, including null, falls through
            // to the base lookup.
            if (identifier == "NI_PlatformFramework_NoDocumentsText")
            {
                return "Go to File->New to Create a New Document (or Open an Existing Document)";
            }
            return base.GetApplicationString(identifier);
        }

        // Removes the features in the list defined in the constructor.
        public override FilterResult FilterExport(ComposablePartDefinition part, string exportIdentifier)
        {
            // A listed identifier makes the part unselectable whatever the base filter would
            // decide; unlisted ones go to the base filter.
            if (this._unwantedFeatures.Contains(exportIdentifier))
            {
                return FilterResult.CannotSelect;
            }
            return base.FilterExport(part, exportIdentifier);
        }

        public override FilterResult FilterLicensedExport(ComposablePartDefinition part, IEnumerable<string> licenseIdentifiers)
        {
            // Example: for licenses {A, B}, where A is allowed and B unwanted, this test runs
            // first, so the part is selectable. When neither set matches, the base filter decides.
            if (licenseIdentifiers.Any(identifier => _allowedLicenses.Contains(identifier)))
            {
                return FilterResult.CanSelect;
            }

            if (licenseIdentifiers.Any(identifier => _unwantedLicenses.Contains(identifier)))
            {
                return FilterResult.CannotSelect;
            }

            return base.FilterLicensedExport(part, licenseIdentifiers);
        }

        public override void InitializeApplicationWindow(PlatformVisual rootWindow)
        {
            base.InitializeApplicationWindow(rootWindow);
            // Runs after the base window setup and sets an application-wide wait cursor that stays
            // until Mouse.OverrideCursor is cleared elsewhere.
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public override bool AllowToolWindow(IToolWindowTypeInfo toolWindowInfo)
        {
            // Refuses every tool window regardless of its type info.
            return false;
        }

        public override ResourceDictionary GetApplicationResources()
        {
            return Shell.Theme.GetThemeResources();
        }

        // Used to set the save format of the application.
        public override ProjectSaveFormat GetProjectSaveFormats(IStorageTypeInfo storageTypeInfo)
        {
            // The same format is returned for every storage type.
            return ProjectSaveFormat.XmlAndBinary;
        }

        public override void CreateApplicationContent(ICommandPresentationContext context)
        {
            // Base content is created first, and the create-new group below is added after it.
            base.CreateApplicationContent(context);

            // Add new file group command.
            var site = ((CommandContentBuilder)context).Site;
            // A null site or a null manager skips the group entirely, leaving only the base
            // content.
            var commandContentManager = site == null ? null : site.CommandContentManager;
            if (commandContentManager != null)
            {
                // We have to define the scope to avoid adding the File Viewer menu.
                using (context.AddDocumentManagerContent())
                {
                    // Groups the create-new commands under the add-file drop-down with toolbar
                    // layout; the nested using blocks close the group and then the
                    // document-manager scope.
                    using (context.AddGroup(ShellCommands.AddFileGroupCommand, DropDownButtonLayoutFactory.ForToolBar))
                    {
                        // Adds each create-new command the manager holds, in the manager's order.
                        commandContentManager.CreateNewCommands.ForEach(command => context.Add(command));
                    }
                }
            }
        }

        public override void InitializeApplication(PlatformApplication app)
        {
            // The flag is assigned after base initialization and is set on the CompilerService
            // type, not on an instance.
            base.InitializeApplication(app);

            // On the fly compiling enables usage of resources before they are deployed. This fixes this error:
            // NationalInstruments.Compiler.ResourceManifestException: Metadata in resources manifest conflicts with runtime metadata.
            CompilerService.DisableCompiledCodeCacheServiceDatabase = true;
        }


        // Initializes the preferences specific to this application. The default preferences can then be changed by the users.
        public override void InitializePreferences(IPreferencesManager preferences)
        {
            base.InitializePreferences(preferences);

            // Reads the stored value with true as the fallback argument and writes it back under
            // the same key, so the key holds an explicit value afterwards; null is passed as the
            // first argument to both calls.
            bool isSelfCalAllowed = Core.PreferencesHelper.GetPreference<bool>(null, RFmxSelfCalAllowed, true);
            Core.PreferencesHelper.SetPreference(null, RFmxSelfCalAllowed, isSelfCalAllowed);
        }

        /// <summary>
        /// Modifies the metadata for a feature toggle so that it is hidden from users.
        /// </summary>
        /// <param name="metadata">The metadata for the filter.</param>
        public override void FilterFeatureToggleMetadata(FilterableFeatureToggleMetadata metadata)
        {
            // Released, or any readiness ordered at or below it, counts as ready; only then, and
            // only when the name is not in AllowedFeatureToggles, is the level set to BaseTested.
            var isReady = metadata.UserVisibleAtReadiness <= CodeReadiness.Released;
            var shouldBeVisible = AllowedFeatureToggles.Contains(metadata.FeatureName);
            if (isReady && !shouldBeVisible)
            {
                metadata.UserVisibleAtReadiness = CodeReadiness.BaseTested;
            }

            // Runs for every metadata object after the check above and sets the readiness to
            // Internal, which is the value left when the method returns.
            HideFeatureToggle(metadata);
        }

        private static IList<string> GetVisibleFeatureToggles()
        {
            // Returns an empty array, so AllowedFeatureToggles contains no names.
            return new string[0];
        }

        private static void HideFeatureToggle(FilterableFeatureToggleMetadata metadata)
        {
            // Overwrites whatever readiness value the metadata held before.
            metadata.UserVisibleAtReadiness = CodeReadiness.Internal;
        }

    }
}
