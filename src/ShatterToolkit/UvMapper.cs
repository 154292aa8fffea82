namespace ShatterToolkit
{
    public class UvMapper
    {
    }
}
