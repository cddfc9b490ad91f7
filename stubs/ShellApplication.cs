// Plain stand-in for NI's platform framework (the shell that hosts the program):
// the shell's start, in the host's order, with one plain window in place of NI's shell.
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NationalInstruments.Composition;
using NationalInstruments.Core;
using NationalInstruments.FeatureToggles;

namespace NationalInstruments.Shell
{
    /// <summary>
    /// Starts the stub shell in one pass. It builds the feature set and a container over the
    /// filtered add-on folders, then runs the feature set's hooks. It fills a menu through
    /// CommandContentBuilder and lists the exported tool windows and feature toggles that pass the
    /// feature set's filters. A toggle is listed only when its readiness, after the feature set may
    /// alter it, is at least the startup readiness.
    /// </summary>
    public static class ShellApplication
    {
        public static void RunStandalone(StartupInfo startupInfo, string commandLine)
        {
            var featureSet = (ApplicationFeatureSet)startupInfo.CreateFeatureSet();
            startupInfo.CreateLicensingProvider();
            var container = new CompositionContainer(Compose(startupInfo.ComponentPaths, featureSet));
            featureSet.InitializePreferences(new Preferences());

            var app = new Application();
            featureSet.InitializeApplication(new PlatformApplication(app));
            app.Resources = featureSet.GetApplicationResources();

            var window = new Window { Title = featureSet.ApplicationDisplayName, Icon = featureSet.ApplicationIcon?.Source };
            featureSet.InitializeApplicationWindow(new PlatformVisual(window));
            window.ContentRendered += delegate { Mouse.OverrideCursor = null; };

            var commandBar = new Menu();
            var site = new ShellSite(new CommandContentManager(container.GetExportedValues<ICommandEx>().ToList()));
            featureSet.CreateApplicationContent(new CommandContentBuilder(commandBar, site));

            var toolWindows = container.GetExportedValues<IToolWindowTypeInfo>().Where(featureSet.AllowToolWindow)
                .Select(toolWindow => "Tool window: " + toolWindow.Name);
            var featureToggles = container.GetExportedValues<FilterableFeatureToggleMetadata>().Where(metadata =>
            {
                featureSet.FilterFeatureToggleMetadata(metadata);
                return metadata.UserVisibleAtReadiness >= startupInfo.Readiness;
            }).Select(metadata => "Feature toggle: " + metadata.FeatureName);

            var layout = new DockPanel();
            AddDocked(layout, commandBar, Dock.Top);
            AddDocked(layout, new TextBlock { Text = commandLine }, Dock.Bottom);
            AddDocked(layout, new ListBox { ItemsSource = toolWindows.Concat(featureToggles).ToList() }, Dock.Right);
            layout.Children.Add(new TextBlock
            {
                Text = featureSet.GetApplicationString("NI_PlatformFramework_NoDocumentsText"),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            });
            window.Content = layout;
            app.Run(window);
        }

        // One catalog over the add-on folders that exist, keeping the parts whose every export the feature set selects.
        private static ComposablePartCatalog Compose(IEnumerable<ComponentLocation> locations, ApplicationFeatureSet featureSet)
        {
            var catalog = new AggregateCatalog();
            foreach (var location in locations.Where(location => Directory.Exists(location.Path)))
            {
                var folders = location.IncludeSubfolders
                    ? Directory.GetDirectories(location.Path, "*", SearchOption.AllDirectories)
                    : new string[0];
                foreach (var folder in folders.Prepend(location.Path))
                {
                    catalog.Catalogs.Add(new DirectoryCatalog(folder).Filter(part => part.ExportDefinitions.All(export =>
                        featureSet.FilterExport(part, export.ContractName) != FilterResult.CannotSelect &&
                        !(export.Metadata.TryGetValue("LicenseIdentifiers", out var identifiers) &&
                          featureSet.FilterLicensedExport(part, (IEnumerable<string>)identifiers) == FilterResult.CannotSelect))));
                }
            }
            return catalog;
        }

        private static void AddDocked(DockPanel layout, UIElement element, Dock dock)
        {
            DockPanel.SetDock(element, dock);
            layout.Children.Add(element);
        }

        private sealed class Preferences : IPreferencesManager
        {
        }
    }
}
