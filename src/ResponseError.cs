/// <summary>
/// Carries a single Message string, declared in the global namespace.
/// </summary>
public class ResponseError
{
    public string Message { get; set; }
}
