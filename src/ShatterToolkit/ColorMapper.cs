namespace ShatterToolkit
{
    public class ColorMapper
    {
    }
}
