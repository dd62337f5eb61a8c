namespace FenveVo
{
	/// <summary>
	/// RootKeys define the main key in the Registry.
	/// </summary>
	internal enum RootKeys : uint
	{
		/// <summary>
		/// The uint base type is needed because these values are all above int.MaxValue.
		/// </summary>
		ClassesRoot = 0x80000000,
		CurrentUser = 0x80000001,
		LocalMachine = 0x80000002,
		Users = 0x80000003,
	};
}
