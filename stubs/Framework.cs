// Plain stand-in for NI's platform framework (the shell that hosts the program):
// the types that name no WPF type, so that they load under Mono too.
using System;
using System.Collections.Generic;
using System.Reflection;
using NationalInstruments.Core;
using NationalInstruments.Shell;

namespace NationalInstruments
{
    /// <summary>
    /// Holds the plain types that the other stubs and the application share. The command classes
    /// each expose public static fields, and each field is a ShellCommand with a fixed label.
    /// PreferencesHelper is one process-wide store keyed by owner and name, and reading a stored
    /// value as the wrong T throws InvalidCastException. BuildLocation here ignores
    /// deployToPrivatePath and names the folder beside the assembly's file. StartupInfo ignores its
    /// application identifier.
    /// </summary>
    public static class ResourceHelpers
    {
        public static Uri MakeResourceUri(Type type, string name)
        {
            return new Uri("pack://application:,,,/" + type.Assembly.GetName().Name + ";component/" + name);
        }
    }
}

namespace NationalInstruments.Core
{
    public enum CodeReadiness
    {
        Internal,
        BaseTested,
        Released
    }

    public interface ICommandEx
    {
        string Label { get; }
    }

    public interface IPreferencesManager
    {
    }

    public static class PreferencesHelper
    {
        private static readonly Dictionary<(object, string), object> Preferences = new Dictionary<(object, string), object>();

        public static T GetPreference<T>(object owner, string name, T defaultValue)
        {
            return Preferences.TryGetValue((owner, name), out var value) ? (T)value : defaultValue;
        }

        public static void SetPreference<T>(object owner, string name, T value)
        {
            Preferences[(owner, name)] = value;
        }
    }

    public static class StringUtilities
    {
        public static string MakeFileNameFilter(string description, string extension)
        {
            return description + " (*" + extension + ")|*" + extension;
        }
    }

    public static class EnumerableExtensions
    {
        public static IEnumerable<T> ToEnumerable<T>(this T item)
        {
            yield return item;
        }
    }
}

namespace NationalInstruments.Composition
{
    public enum FilterResult
    {
        CanSelect,
        CannotSelect
    }

    public class ComponentLocation
    {
        private ComponentLocation(string path, bool includeSubfolders)
        {
            Path = path;
            IncludeSubfolders = includeSubfolders;
        }

        public string Path { get; }

        public bool IncludeSubfolders { get; }

        public static ComponentLocation BuildLocation(Assembly assembly, string folder, bool includeSubfolders, bool deployToPrivatePath)
        {
            return new ComponentLocation(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(assembly.Location), folder), includeSubfolders);
        }
    }
}

namespace NationalInstruments.Licensing
{
    public interface ILicensingProvider
    {
    }

    public class PermissiveLicensingProvider : ILicensingProvider
    {
    }
}

namespace NationalInstruments.Shell
{
    using NationalInstruments.Composition;
    using NationalInstruments.Licensing;

    public interface IApplicationFeatureSet
    {
    }

    public abstract class StartupInfo
    {
        protected StartupInfo(CodeReadiness readiness, string applicationIdentifier)
        {
            Readiness = readiness;
        }

        public CodeReadiness Readiness { get; }

        // The framework's own add-ons, in the Components folder beside the application's assembly.
        public virtual IEnumerable<ComponentLocation> ComponentPaths
        {
            get { return ComponentLocation.BuildLocation(GetType().Assembly, "Components", includeSubfolders: true, deployToPrivatePath: true).ToEnumerable(); }
        }

        public abstract IApplicationFeatureSet CreateFeatureSet();

        public abstract ILicensingProvider CreateLicensingProvider();
    }

    public interface IToolWindowTypeInfo
    {
        string Name { get; }
    }

    public class ShellCommand : ICommandEx
    {
        public ShellCommand(string label)
        {
            Label = label;
        }

        public string Label { get; }
    }

    public static class ShellCommands
    {
        public static readonly ICommandEx CloseActiveDocumentWindow = new ShellCommand("Close");
        public static readonly ICommandEx CloseAllDocuments = new ShellCommand("Close All");
        public static readonly ICommandEx NewProject = new ShellCommand("New Project");
        public static readonly ICommandEx Print = new ShellCommand("Print");
        public static readonly ICommandEx ShowExamplesCommand = new ShellCommand("Examples");
        public static readonly ICommandEx Float = new ShellCommand("Float");
        public static readonly ICommandEx AddFileToProject = new ShellCommand("Add File to Project");
        public static readonly ICommandEx AddFileGroupCommand = new ShellCommand("New");
        public static readonly ICommandEx ProjectGroupCommand = new ShellCommand("Project");
        public static readonly ICommandEx CloseProject = new ShellCommand("Close Project");
        public static readonly ICommandEx OpenProject = new ShellCommand("Open Project");
        public static readonly ICommandEx Open = new ShellCommand("Open");
        public static readonly ICommandEx SaveAll = new ShellCommand("Save All");
        public static readonly ICommandEx SaveProject = new ShellCommand("Save Project");
    }

    public static class MenuPathCommands
    {
        public static readonly ICommandEx DataMenu = new ShellCommand("Data");
        public static readonly ICommandEx RunMenu = new ShellCommand("Run");
        public static readonly ICommandEx ViewMenu = new ShellCommand("View");
        public static readonly ICommandEx FileRenameMenu = new ShellCommand("Rename");
        public static readonly ICommandEx FileOpenMenu = new ShellCommand("Open...");
    }
}

namespace NationalInstruments.Core.UndoRedo
{
    public static class DocumentCommands
    {
        public static readonly ICommandEx SaveDocument = new ShellCommand("Save");
        public static readonly ICommandEx Undo = new ShellCommand("Undo");
        public static readonly ICommandEx Redo = new ShellCommand("Redo");
        public static readonly ICommandEx Cut = new ShellCommand("Cut");
        public static readonly ICommandEx Copy = new ShellCommand("Copy");
        public static readonly ICommandEx Paste = new ShellCommand("Paste");
        public static readonly ICommandEx Delete = new ShellCommand("Delete");
        public static readonly ICommandEx SelectAll = new ShellCommand("Select All");
    }
}

namespace NationalInstruments.ProjectExplorer
{
    public static class ProjectExplorerCommands
    {
        public static readonly ICommandEx Duplicate = new ShellCommand("Duplicate");
    }
}

namespace NationalInstruments.ContextualHelp
{
    public static class HelpCommonHelpers
    {
        public static readonly ICommandEx ContextHelpNoToggleApplicationCommand = new ShellCommand("Context Help");
        public static readonly ICommandEx ContextHelpToggleCommand = new ShellCommand("Show Context Help");
        public static readonly ICommandEx ReferenceHelpMenuCommand = new ShellCommand("Reference Help");
        public static readonly ICommandEx ToggleOverlayHelpCommand = new ShellCommand("Overlay Help");
    }
}

namespace NationalInstruments.DataManagement.Design
{
    public static class DocumentCustomCommandContentProvider
    {
        public static readonly ICommandEx ImportDataMenuCommand = new ShellCommand("Import Data");
    }
}

namespace NationalInstruments.DataManagement
{
    public enum ProjectSaveFormat
    {
        XmlAndBinary
    }
}

namespace NationalInstruments.SourceModel.Envoys
{
    public interface IStorageTypeInfo
    {
    }
}

namespace NationalInstruments.Compiler
{
    public static class CompilerService
    {
        public static bool DisableCompiledCodeCacheServiceDatabase { get; set; }
    }
}

namespace NationalInstruments.UsageDataLogging
{
    public enum UsageDataLoggingMechanism
    {
        CommandLineParameter
    }

    public interface IUsageDataLoggingClient
    {
        UsageDataLoggingMechanism UsageDataLoggingMechanism { get; }

        bool SupportsLicenseCompliance { get; }

        bool SupportsUserFeedback { get; }

        string LicenseComplianceClientName { get; }
    }
}

namespace NationalInstruments.FeatureToggles
{
    public class FilterableFeatureToggleMetadata
    {
        public string FeatureName { get; set; }

        public CodeReadiness UserVisibleAtReadiness { get; set; }
    }
}
