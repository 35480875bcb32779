// Stand-in for the maker's InfragisticsWPF library (virtualization): a small working replacement written from this project's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Windows.Selection;

namespace Infragistics.Windows.Virtualization
{
	/// <summary>
	/// An items panel that generates containers only for the items it shows. A derived panel generates containers
	/// between <see cref="BeginGeneration"/> and <see cref="EndGeneration"/> through <see cref="ActiveItemContainerGenerator"/>;
	/// containers it did not generate in that pass are deactivated (collapsed, kept for reuse) when
	/// <see cref="GetCanCleanupItem"/> allows, and <see cref="RemoveAllDeactivatedContainers"/> hands them back to the
	/// generator for recycling.
	/// </summary>
	public abstract class RecyclingItemsPanel : VirtualizingPanel
	{
		#region Nested Types

		// forwards to the items control's generator and records the containers handed out during a generation pass
		private class TrackingGenerator : IItemContainerGenerator
		{
			private RecyclingItemsPanel _panel;
			private IItemContainerGenerator _inner;

			internal TrackingGenerator(RecyclingItemsPanel panel, IItemContainerGenerator inner)
			{
				this._panel = panel;
				this._inner = inner;
			}

			internal IItemContainerGenerator Inner
			{
				get { return this._inner; }
			}

			public DependencyObject GenerateNext()
			{
				bool isNewlyRealized;
				return this.GenerateNext(out isNewlyRealized);
			}

			public DependencyObject GenerateNext(out bool isNewlyRealized)
			{
				DependencyObject container = this._inner.GenerateNext(out isNewlyRealized);

				this._panel.OnContainerGenerated(container as UIElement);

				return container;
			}

			public GeneratorPosition GeneratorPositionFromIndex(int itemIndex)
			{
				return this._inner.GeneratorPositionFromIndex(itemIndex);
			}

			public ItemContainerGenerator GetItemContainerGeneratorForPanel(Panel panel)
			{
				return this._inner.GetItemContainerGeneratorForPanel(panel);
			}

			public int IndexFromGeneratorPosition(GeneratorPosition position)
			{
				return this._inner.IndexFromGeneratorPosition(position);
			}

			public void PrepareItemContainer(DependencyObject container)
			{
				this._inner.PrepareItemContainer(container);
			}

			public void Remove(GeneratorPosition position, int count)
			{
				this._inner.Remove(position, count);
			}

			public void RemoveAll()
			{
				this._inner.RemoveAll();
			}

			public IDisposable StartAt(GeneratorPosition position, GeneratorDirection direction)
			{
				return this._inner.StartAt(position, direction);
			}

			public IDisposable StartAt(GeneratorPosition position, GeneratorDirection direction, bool allowStartAtRealizedItem)
			{
				return this._inner.StartAt(position, direction, allowStartAtRealizedItem);
			}
		}

		#endregion //Nested Types

		#region Member Variables

		private TrackingGenerator _trackingGenerator;
		private bool _isGenerating;
		private HashSet<UIElement> _generatedThisPass = new HashSet<UIElement>();
		private HashSet<UIElement> _deactivated = new HashSet<UIElement>();
		private int _lastGeneratedCount;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes the panel.
		/// </summary>
		protected RecyclingItemsPanel()
		{
		}

		#endregion //Constructor

		#region Properties

		#region ActiveItemContainerGenerator

		/// <summary>
		/// Returns the generator to use during a generation pass: the items control's generator, tracking which
		/// containers the pass hands out.
		/// </summary>
		protected IItemContainerGenerator ActiveItemContainerGenerator
		{
			get
			{
				// touching the children connects the panel to its items control's generator
				UIElementCollection children = this.InternalChildren;

				IItemContainerGenerator generator = this.ItemContainerGenerator;

				if (generator == null)
					return null;

				if (this._trackingGenerator == null || this._trackingGenerator.Inner != generator)
					this._trackingGenerator = new TrackingGenerator(this, generator);

				return this._trackingGenerator;
			}
		}

		#endregion //ActiveItemContainerGenerator

		#region ChildElements

		/// <summary>
		/// Returns the panel's children (active and deactivated containers), tracking changes made by the panel.
		/// </summary>
		public IList ChildElements
		{
			get { return this.InternalChildren; }
		}

		#endregion //ChildElements

		#region TotalVisibleGeneratedItems

		/// <summary>
		/// Returns the number of containers generated (made visible) by the last generation pass.
		/// </summary>
		protected virtual int TotalVisibleGeneratedItems
		{
			get { return this._isGenerating ? this._generatedThisPass.Count : this._lastGeneratedCount; }
		}

		#endregion //TotalVisibleGeneratedItems

		#endregion //Properties

		#region Methods

		#region BeginGeneration

		/// <summary>
		/// Starts a generation pass: containers handed out by <see cref="ActiveItemContainerGenerator"/> until
		/// <see cref="EndGeneration"/> stay active, the others get deactivated.
		/// </summary>
		/// <param name="scrollDirection">The direction the panel scrolled since the last pass.</param>
		protected void BeginGeneration(ScrollDirection scrollDirection)
		{
			this._generatedThisPass.Clear();
			this._isGenerating = true;
		}

		#endregion //BeginGeneration

		#region EndGeneration

		/// <summary>
		/// Ends the generation pass: deactivates (collapses) the containers not generated in it whose items may be
		/// cleaned up.
		/// </summary>
		protected void EndGeneration()
		{
			if (!this._isGenerating)
				return;

			this._isGenerating = false;
			this._lastGeneratedCount = this._generatedThisPass.Count;

			UIElementCollection children = this.InternalChildren;
			IItemContainerGenerator generator = this.ItemContainerGenerator;

			for (int i = 0; i < children.Count; i++)
			{
				UIElement child = children[i];

				if (child == null || this._generatedThisPass.Contains(child) || this._deactivated.Contains(child))
					continue;

				int itemIndex = generator != null ? generator.IndexFromGeneratorPosition(new GeneratorPosition(i, 0)) : -1;

				if (itemIndex >= 0 && !this.GetCanCleanupItem(itemIndex))
					continue;

				child.Visibility = Visibility.Collapsed;
				this._deactivated.Add(child);
			}

			this._generatedThisPass.Clear();
		}

		#endregion //EndGeneration

		#region GetCanCleanupItem

		/// <summary>
		/// Returns true if the container of the item may be deactivated when a pass does not generate it. By default the
		/// container holding the keyboard focus is kept.
		/// </summary>
		/// <param name="itemIndex">The index of the item.</param>
		protected virtual bool GetCanCleanupItem(int itemIndex)
		{
			ItemsControl owner = ItemsControl.GetItemsOwner(this);

			if (owner == null)
				return true;

			UIElement container = owner.ItemContainerGenerator.ContainerFromIndex(itemIndex) as UIElement;

			return container == null || !container.IsKeyboardFocusWithin;
		}

		#endregion //GetCanCleanupItem

		#region RemoveAllDeactivatedContainers

		/// <summary>
		/// Removes the deactivated containers from the panel and gives them back to the generator (for reuse when the
		/// generator recycles).
		/// </summary>
		public void RemoveAllDeactivatedContainers()
		{
			if (this._deactivated.Count == 0)
				return;

			UIElementCollection children = this.InternalChildren;
			IItemContainerGenerator generator = this.ItemContainerGenerator;
			IRecyclingItemContainerGenerator recycler = generator as IRecyclingItemContainerGenerator;

			// from the end, so the child indexes of the remaining ones stay valid
			for (int i = children.Count - 1; i >= 0; i--)
			{
				UIElement child = children[i];

				if (child == null || !this._deactivated.Contains(child))
					continue;

				if (generator != null)
				{
					GeneratorPosition position = new GeneratorPosition(i, 0);

					if (recycler != null)
						recycler.Recycle(position, 1);
					else
						generator.Remove(position, 1);
				}

				this.RemoveInternalChildRange(i, 1);
			}

			this._deactivated.Clear();
		}

		#endregion //RemoveAllDeactivatedContainers

		#region OnContainerGenerated

		private void OnContainerGenerated(UIElement container)
		{
			if (container == null)
				return;

			if (this._deactivated.Remove(container))
				container.Visibility = Visibility.Visible;

			if (this._isGenerating)
				this._generatedThisPass.Add(container);
		}

		#endregion //OnContainerGenerated

		#region OnItemsChanged

		/// <summary>
		/// Removes the containers of removed, replaced or moved items from the panel.
		/// </summary>
		/// <param name="sender">The generator.</param>
		/// <param name="args">What changed.</param>
		protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
		{
			switch (args.Action)
			{
				case NotifyCollectionChangedAction.Remove:
				case NotifyCollectionChangedAction.Replace:
				case NotifyCollectionChangedAction.Move:
					if (args.ItemUICount > 0)
					{
						int index = args.Action == NotifyCollectionChangedAction.Move ? args.OldPosition.Index : args.Position.Index;
						UIElementCollection children = this.InternalChildren;

						if (index >= 0 && index < children.Count)
						{
							int count = Math.Min(args.ItemUICount, children.Count - index);

							for (int i = index; i < index + count; i++)
							{
								this._deactivated.Remove(children[i]);
								this._generatedThisPass.Remove(children[i]);
							}

							this.RemoveInternalChildRange(index, count);
						}
					}
					break;

				case NotifyCollectionChangedAction.Reset:
					this._deactivated.Clear();
					this._generatedThisPass.Clear();
					break;
			}

			base.OnItemsChanged(sender, args);
			this.InvalidateMeasure();
		}

		#endregion //OnItemsChanged

		#region OnClearChildren

		/// <summary>
		/// Forgets the tracked containers when the children are cleared.
		/// </summary>
		protected override void OnClearChildren()
		{
			this._deactivated.Clear();
			this._generatedThisPass.Clear();
			base.OnClearChildren();
		}

		#endregion //OnClearChildren

		#endregion //Methods
	}
}
