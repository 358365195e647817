/*
 * Exception that carries the text that failed to parse as a level in its message and keeps the
 * underlying error as its inner exception.
 */
using System;

public class LevelParseFailedException : BaseException
{
	public LevelParseFailedException( string serializedLevel, Exception innerException ) : base( "Could not parse a level from " + serializedLevel, innerException )
	{
	}
}
