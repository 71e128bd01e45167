// Tests that reach the ranking server stand-in, started in-process on a free port; the game's requests are
// pointed at it by the WEB_REQUEST_BASE_URL setting.
using System;

public abstract class ServerTest : GameTest
{
    protected RankingServer server;
    int port;

    protected void Serve()
    {
        server = RankingServer.Start(port);
        port = server.Port;
        Environment.SetEnvironmentVariable("WEB_REQUEST_BASE_URL", server.BaseUrl);
    }

    /// <summary>Points the game at a port where nothing answers (yet).</summary>
    protected void NoServer()
    {
        server = RankingServer.Start(0);
        port = server.Port;
        server.Dispose();
        server = null;
        Environment.SetEnvironmentVariable("WEB_REQUEST_BASE_URL", "http://127.0.0.1:" + port);
    }

    /// <summary>Runs one of CommunicationManager's requests to its end.</summary>
    protected static void Send(System.Collections.IEnumerator in_request)
    {
        CommunicationManager.instance.StartCoroutine(in_request);
        UntilServed(() => !CommunicationManager.IsCommunication);
    }

    public override void Dispose()
    {
        server?.Dispose();
        Environment.SetEnvironmentVariable("WEB_REQUEST_BASE_URL", null);
        base.Dispose();
    }
}
