/// <summary>
/// Contract with one read-write float property named sshit.
/// </summary>
public interface IShape
{
    float sshit { get; set; }

}
