// Stand-in for FullInspector's tk<T, TContext> and tkControl<T, TContext>: the inspector's control toolkit. Drawing
// is inert: a control hands its value back unchanged and takes no height unless a subclass does otherwise.
using System;
using UnityEngine;

namespace FullInspector
{
	// The toolkit for editing a T within a TContext.
	public class tk<T, TContext>
	{
	}

	public abstract class tkControl<T, TContext> : tkIControl
	{
		private int mId = -1;

		public T Edit(Rect rect, T obj, TContext context, fiGraphMetadata metadata) {
			return ShouldShow(obj, context, metadata) ? DoEdit(rect, obj, context, metadata) : obj;
		}

		public float GetHeight(T obj, TContext context, fiGraphMetadata metadata) {
			return ShouldShow(obj, context, metadata) ? DoGetHeight(obj, context, metadata) : 0f;
		}

		public virtual bool ShouldShow(T obj, TContext context, fiGraphMetadata metadata) {
			return true;
		}

		protected virtual T DoEdit(Rect rect, T obj, TContext context, fiGraphMetadata metadata) {
			return obj;
		}

		protected virtual float DoGetHeight(T obj, TContext context, fiGraphMetadata metadata) {
			return 0f;
		}

		object tkIControl.Edit(Rect rect, object obj, object context, fiGraphMetadata metadata) {
			return Edit(rect, (T)obj, (TContext)context, metadata);
		}

		float tkIControl.GetHeight(object obj, object context, fiGraphMetadata metadata) {
			return GetHeight((T)obj, (TContext)context, metadata);
		}

		// Claims the next id of the editor's sequence.
		void tkIControl.InitializeId(ref int nextId) {
			if (mId < 0) {
				mId = nextId++;
			}
		}

		Type tkIControl.ContextType {
			get { return typeof(TContext); }
		}
	}
}
