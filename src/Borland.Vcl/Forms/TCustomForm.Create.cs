namespace Borland.Vcl
{
	using System;
	using System.ComponentModel;

	public partial class TCustomForm
	{
		/// <summary>Create: the new form (CreateNew), then its OnCreate.</summary>
		public TCustomForm(Component AOwner) : this(AOwner, 0, TCreateNewMarker.Default)
		{
			DoCreate();
		}

		object IServiceProvider.GetService(Type AType)
		{
			return GetService(AType);
		}
	}
}
