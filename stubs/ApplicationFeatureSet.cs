// Plain stand-in for NI's platform framework (the shell that hosts the program):
// the feature set's base, whose defaults the application overrides, and the WPF types it names.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NationalInstruments.Composition;
using NationalInstruments.ContextualHelp;
using NationalInstruments.Core;
using NationalInstruments.Core.UndoRedo;
using NationalInstruments.DataManagement;
using NationalInstruments.DataManagement.Design;
using NationalInstruments.FeatureToggles;
using NationalInstruments.ProjectExplorer;
using NationalInstruments.SourceModel.Envoys;

namespace NationalInstruments.Core
{
    /// <summary>
    /// Supplies the shell types the feature set talks to. Its defaults return empty, fixed or
    /// permissive values. The command bar builder moves its insertion target on AddGroup or
    /// AddDocumentManagerContent, and disposing the returned handle restores the target that was
    /// current when that scope opened, so scopes must be disposed innermost first.
    /// CreateApplicationContent reads every public static field of the listed command classes by
    /// reflection and adds each command that is not in CommandsToRemove.
    /// </summary>
    public class PlatformImage
    {
        public ImageSource Source { get; private set; }

        public static implicit operator PlatformImage(ImageSource source)
        {
            return new PlatformImage { Source = source };
        }
    }
}

namespace NationalInstruments.Design
{
    public static class DropDownButtonLayoutFactory
    {
        // Makes the drop-down that a group of commands is shown in, named after the group's command.
        public static Func<ICommandEx, ItemsControl> ForToolBar { get; } = command => new MenuItem { Header = command.Label };
    }
}

namespace NationalInstruments.Shell
{
    public class PlatformVisual
    {
        public PlatformVisual(Visual visual)
        {
            Visual = visual;
        }

        public Visual Visual { get; }
    }

    public class PlatformApplication
    {
        public PlatformApplication(Application application)
        {
            Application = application;
        }

        public Application Application { get; }
    }

    public static class Theme
    {
        public static ResourceDictionary GetThemeResources()
        {
            return new ResourceDictionary();
        }
    }

    public interface ICommandPresentationContext
    {
        void Add(ICommandEx command);

        IDisposable AddGroup(ICommandEx command, Func<ICommandEx, ItemsControl> layoutFactory);

        IDisposable AddDocumentManagerContent();
    }

    public class CommandContentManager
    {
        public CommandContentManager(List<ICommandEx> createNewCommands)
        {
            CreateNewCommands = createNewCommands;
        }

        // The commands that create a new document, as the add-ons export them.
        public List<ICommandEx> CreateNewCommands { get; }
    }

    public class ShellSite
    {
        public ShellSite(CommandContentManager commandContentManager)
        {
            CommandContentManager = commandContentManager;
        }

        public CommandContentManager CommandContentManager { get; }
    }

    // Fills the window's command bar: a command is shown by its label, inside the innermost open scope.
    public class CommandContentBuilder : ICommandPresentationContext
    {
        private ItemsControl _target;

        public CommandContentBuilder(ItemsControl commandBar, ShellSite site)
        {
            _target = commandBar;
            Site = site;
        }

        public ShellSite Site { get; }

        public void Add(ICommandEx command)
        {
            _target.Items.Add(new MenuItem { Header = command.Label });
        }

        public IDisposable AddGroup(ICommandEx command, Func<ICommandEx, ItemsControl> layoutFactory)
        {
            var group = layoutFactory(command);
            _target.Items.Add(group);
            return Enter(group);
        }

        public IDisposable AddDocumentManagerContent()
        {
            return Enter(_target);
        }

        private IDisposable Enter(ItemsControl scope)
        {
            var outer = _target;
            _target = scope;
            return new Scope(() => _target = outer);
        }

        private sealed class Scope : IDisposable
        {
            private readonly Action _leave;

            public Scope(Action leave)
            {
                _leave = leave;
            }

            public void Dispose()
            {
                _leave();
            }
        }
    }

    // The defaults that an application's feature set overrides.
    public class ApplicationFeatureSet : IApplicationFeatureSet
    {
        private static readonly Type[] ShellCommandTypes =
        {
            typeof(ShellCommands), typeof(MenuPathCommands), typeof(DocumentCommands), typeof(ProjectExplorerCommands),
            typeof(HelpCommonHelpers), typeof(DocumentCustomCommandContentProvider)
        };

        public ApplicationFeatureSet(StartupInfo startupInfo)
        {
        }

        public virtual bool SingleProjectOnly => true;

        public virtual string ApplicationDisplayName => string.Empty;

        public virtual PlatformImage ApplicationIcon => null;

        public virtual IEnumerable<ICommandEx> CommandsToRemove => Enumerable.Empty<ICommandEx>();

        public virtual bool UsesSingleDirectoryProjects => true;

        public virtual bool EnableProjectSupport => true;

        public virtual string ProjectFileNamePattern => string.Empty;

        public virtual string ProjectExtension => string.Empty;

        public virtual string GetApplicationString(string identifier) => identifier;

        public virtual FilterResult FilterExport(ComposablePartDefinition part, string exportIdentifier) => FilterResult.CanSelect;

        // The shell grants no licence of its own.
        public virtual FilterResult FilterLicensedExport(ComposablePartDefinition part, IEnumerable<string> licenseIdentifiers) => FilterResult.CannotSelect;

        public virtual void InitializeApplicationWindow(PlatformVisual rootWindow)
        {
        }

        public virtual bool AllowToolWindow(IToolWindowTypeInfo toolWindowInfo) => true;

        public virtual ResourceDictionary GetApplicationResources() => new ResourceDictionary();

        public virtual ProjectSaveFormat GetProjectSaveFormats(IStorageTypeInfo storageTypeInfo) => ProjectSaveFormat.XmlAndBinary;

        // Adds the shell's own commands that the application doesn't remove.
        public virtual void CreateApplicationContent(ICommandPresentationContext context)
        {
            var commands = ShellCommandTypes.SelectMany(type => type.GetFields(BindingFlags.Public | BindingFlags.Static))
                .Select(field => (ICommandEx)field.GetValue(null));
            foreach (var command in commands.Except(CommandsToRemove))
            {
                context.Add(command);
            }
        }

        public virtual void InitializeApplication(PlatformApplication app)
        {
        }

        public virtual void InitializePreferences(IPreferencesManager preferences)
        {
        }

        public virtual void FilterFeatureToggleMetadata(FilterableFeatureToggleMetadata metadata)
        {
        }
    }
}
