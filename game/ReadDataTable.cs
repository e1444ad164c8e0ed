/// <summary>
/// A class with no members: no fields, properties or methods.
/// </summary>
public class ReadDataTable
{
}
