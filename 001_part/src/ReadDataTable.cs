public class ReadDataTable
{
}
