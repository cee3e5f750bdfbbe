// DesignHost: does the part of Visual Studio's Windows Forms designer that the design assembly needs,
// and no more. "DesignHost <ComponentType>" puts the named component on a design surface and shows the
// surface, a property grid on the selected component and a task panel with the designer's verbs and
// smart-tag items.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DesignHost
{
	public static class Program
	{
		[STAThread]
		public static int Main(string[] args)
		{
			// Only with exactly one argument: it takes the first type in the UltraControlDesigner
			// assembly whose short or full name matches. If two namespaces share a short name,
			// GetTypes order decides which one is used.
			Type type = args.Length == 1 ? typeof(Infragistics.Win.UltraControlDesigner).Assembly.GetTypes()
				.FirstOrDefault(t => t.Name == args[0] || t.FullName == args[0]) : null;
			// No match, or a type that is not an IComponent, prints usage and exits with code 1
			// before any window exists.
			if (type == null || !typeof(IComponent).IsAssignableFrom(type))
			{
				Console.Error.WriteLine("usage: DesignHost <ComponentType>   (a component of the stand-in control library)");
				return 1;
			}

			Application.EnableVisualStyles();
			Application.Run(CreateHostWindow(type));
			return 0;
		}

		public static Form CreateHostWindow(Type type)
		{
			// The surface creates a Form as its root component. Its IDesignerHost creates the
			// other components and their designers.
			var surface = new DesignSurface(typeof(Form));
			var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
			var root = (Form)host.RootComponent;
			root.Size = new Size(500, 400);

			// CreateComponent sites the component in the surface's container and creates its
			// designer, which GetDesigner finds below.
			IComponent component = host.CreateComponent(type);
			// Only a control is sized, placed on the root form and selected; any other component
			// gets none of these.
			if (component is Control control)
			{
				control.Size = new Size(300, 150);
				control.Location = new Point(20, 20);
				root.Controls.Add(control);
				// Mono's selection service takes only controls; a tray component stays unselected.
				((ISelectionService)host.GetService(typeof(ISelectionService))).SetSelectedComponents(new[] { component });
			}

			var window = new Form { Text = "DesignHost - " + type.Name, Size = new Size(1100, 700) };
			var properties = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = component };
			var tasks = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 300, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
			var view = (Control)surface.View;
			view.Dock = DockStyle.Left;
			view.Width = 520;
			// Docking is laid out from the last added control to the first. So the view and the
			// task panel take their sides first, and the property grid fills what remains.
			window.Controls.Add(properties);
			window.Controls.Add(tasks);
			window.Controls.Add(view);

			IDesigner designer = host.GetDesigner(component);
			tasks.Controls.Add(new Label { Text = "Tasks", AutoSize = true, Font = new Font(window.Font, FontStyle.Bold) });
			// Each button invokes its own verb, because the foreach variable is fresh in each
			// iteration.
			foreach (DesignerVerb verb in designer.Verbs)
				tasks.Controls.Add(CreateButton(verb.Text, () => verb.Invoke()));

			// Only a ComponentDesigner has ActionLists; for other designers the empty collection
			// makes the loop do nothing.
			DesignerActionListCollection lists = (designer as ComponentDesigner)?.ActionLists;
			foreach (DesignerActionList list in lists ?? new DesignerActionListCollection())
			{
				// Only method items become buttons. Property items are edited below in a property
				// grid that shows the list object itself.
				foreach (DesignerActionItem item in list.GetSortedActionItems())
				{
					var method = item as DesignerActionMethodItem;
					if (method != null)
						tasks.Controls.Add(CreateButton(method.DisplayName, () => method.Invoke()));
				}
				if (list.GetSortedActionItems().OfType<DesignerActionPropertyItem>().Any())
					tasks.Controls.Add(new PropertyGrid { SelectedObject = list, Size = new Size(280, 250), HelpVisible = false, ToolbarVisible = false });
			}

			// Disposing the surface when the window closes also releases the host, its components
			// and their designers.
			window.FormClosed += (s, e) => surface.Dispose();
			return window;
		}

		private static Button CreateButton(string text, Action action)
		{
			var button = new Button { Text = text, AutoSize = true };
			button.Click += (s, e) => action();
			return button;
		}
	}
}
