/// <summary>
/// A car driven without the player (CarMgr.CreateAICar, GameInit's test mode). It runs CarControl's
/// state machine; being AI, it opens no end or revive page when it dies or finishes.
/// </summary>
public class CarAIControl : CarControl
{
    public override bool isAI
    {
        get { return true; }
    }
}
