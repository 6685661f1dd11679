/// <summary>
/// A pointer-sized argument or result of Module1.QP5Proc16: a handle, a text pointer or a number.
/// </summary>
internal unsafe struct QP5Value
{
	/// <summary>
	/// This one pointer carries every kind of value: a handle, a text pointer or a number. Being
	/// readonly, it makes each QP5Value fixed once built.
	/// </summary>
	public readonly void* Pointer;

	private QP5Value(void* pointer)
	{
		Pointer = pointer;
	}

	/// <summary>
	/// Converting int to nint sign-extends, so -1 becomes an all-ones pointer. Reading the value
	/// back as int keeps only the low 32 bits, so ints round-trip exactly but a 64-bit pointer read
	/// as int loses its high half.
	/// </summary>
	public static implicit operator QP5Value(int value) { return new QP5Value((void*)(nint)value); }
	public static implicit operator QP5Value(void* value) { return new QP5Value(value); }
	public static implicit operator int(QP5Value value) { return (int)(nint)value.Pointer; }
	/// <summary>
	/// The typed pointer conversions only reinterpret the address, without checking what it points
	/// to. The caller must know which structure the operation returned.
	/// </summary>
	public static implicit operator ushort*(QP5Value value) { return (ushort*)value.Pointer; }
	public static implicit operator Quest.QP5.QP5S_SHELL*(QP5Value value) { return (Quest.QP5.QP5S_SHELL*)value.Pointer; }
	public static implicit operator Quest.QP5.QP5S_CHUNK*(QP5Value value) { return (Quest.QP5.QP5S_CHUNK*)value.Pointer; }
	public static implicit operator Quest.QP5.QP5S_CHUNKLIST*(QP5Value value) { return (Quest.QP5.QP5S_CHUNKLIST*)value.Pointer; }
	public static implicit operator Quest.QP5.QP5S_PIECE*(QP5Value value) { return (Quest.QP5.QP5S_PIECE*)value.Pointer; }
	public static implicit operator Quest.QP5.QP5S_MESSAGE*(QP5Value value) { return (Quest.QP5.QP5S_MESSAGE*)value.Pointer; }
	public static implicit operator Quest.QP5.QP5S_SNIPPET*(QP5Value value) { return (Quest.QP5.QP5S_SNIPPET*)value.Pointer; }
	public static implicit operator Quest.QP5.QP5S_FORMATTER*(QP5Value value) { return (Quest.QP5.QP5S_FORMATTER*)value.Pointer; }
	public static implicit operator Quest.QP5.QP5S_OPTGUI*(QP5Value value) { return (Quest.QP5.QP5S_OPTGUI*)value.Pointer; }
	public static implicit operator Quest.QP5.QP5S_XPATHOBJ*(QP5Value value) { return (Quest.QP5.QP5S_XPATHOBJ*)value.Pointer; }
	public static implicit operator Quest.QP5.QP5S_XPATHITER*(QP5Value value) { return (Quest.QP5.QP5S_XPATHITER*)value.Pointer; }
	public static implicit operator Quest.QP5.QP5S_PI_ITEM*(QP5Value value) { return (Quest.QP5.QP5S_PI_ITEM*)value.Pointer; }
	public static implicit operator void*(QP5Value value) { return value.Pointer; }
	/// <summary>
	/// The enum conversions are explicit and go through the int conversion, so they use only the
	/// low 32 bits.
	/// </summary>
	public static explicit operator Quest.QP5.ChunkTypes(QP5Value value) { return (Quest.QP5.ChunkTypes)(int)value; }
	public static explicit operator Quest.QP5.ParseInfoVersion(QP5Value value) { return (Quest.QP5.ParseInfoVersion)(int)value; }
	public static explicit operator Quest.QP5.Language(QP5Value value) { return (Quest.QP5.Language)(int)value; }
	public static explicit operator Quest.QP5.PiItemValueType(QP5Value value) { return (Quest.QP5.PiItemValueType)(int)value; }
}
