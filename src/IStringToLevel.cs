/// <summary>
/// A mapper from string to Level that adds no members to IMapper.
/// </summary>
public interface IStringToLevel : IMapper<string, Level>
{
}
