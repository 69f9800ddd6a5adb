/// <summary>
/// Base for matchers: ExecuteCommand does nothing here and is overridden by subclasses such as
/// CommandMatcherSimulator, and the three protected Dispatch methods raise the precomplete,
/// complete and confirmed events with a MatchState, skipping any event that has no handlers.
/// </summary>
public class MatcherSimulator : Simulator
{
	public delegate void MatchHandler( MatchState state );
	public event MatchHandler MatchCompleteEvent;
    public event MatchHandler MatchPrecompleteEvent;
    public event MatchHandler MatchConfirmedEvent;

    public MatcherSimulator( int randomSeed ) : base( randomSeed )
	{

	}

    public virtual void ExecuteCommand( MatchCommand command )
    {

    }

    protected void DispatchMatchPrecomplete( MatchState state )
    {
        if ( MatchPrecompleteEvent != null )
        {
            MatchPrecompleteEvent( state );
        }
    }

    protected void DispatchMatchComplete( MatchState state )
	{
		if ( MatchCompleteEvent != null )
		{
			MatchCompleteEvent( state );
		}
	}

    protected void DispatchMatchConfirmed( MatchState state )
    {
        if ( MatchConfirmedEvent != null )
        {
            MatchConfirmedEvent( state );
        }
    }
}
