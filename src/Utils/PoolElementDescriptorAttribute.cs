/*
 * Class attribute describing a pool element type by a path, a quantity that defaults to 1, and an
 * optional alias. HasAlias treats a null alias and an empty alias alike as absent.
 */
using System;
using peldador.Utils;

namespace peldador.Utils
{
	[AttributeUsage(AttributeTargets.Class)]
	public class PoolElementDescriptorAttribute : Attribute
	{
		public PoolElementDescriptorAttribute(string path, int quantity = 1, string alias = null)
		{
			_mPath = path;
			_mQuantity = quantity;
			_mAlias = alias;
		}

		private string _mPath;
		private int _mQuantity;
		private string _mAlias;

		public string Path {
			get {
				return _mPath;
			}
		}
		
		public int Quantity {
			get {
				return _mQuantity;
			}
		}

		public string Alias {
			get {
				return _mAlias;
			}
		}

		public bool HasAlias {
			get {
				return !string.IsNullOrEmpty(Alias);
			}
		}
	}
}
