/// <summary>
/// Declares a type with no members or behaviour of its own.
/// </summary>
internal class EmptyType
{
}
