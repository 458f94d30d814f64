// Stand-in for the glossary JSON-RPC service, which can't be had here: answers the JSON-RPC 2.0
// requests POSTed to its address from a GlossaryStore. It listens from construction to Dispose.
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

namespace Stubs
{
    public sealed class GlossaryServer : IDisposable
    {
        private readonly HttpListener listener = new();

        public GlossaryServer(string address)
        {
            listener.Prefixes.Add(address);
            listener.Start();
            _ = Task.Run(ServeAsync);
        }

        public GlossaryStore Store { get; } = new();

        public void Dispose()
        {
            listener.Close();
        }

        private async Task ServeAsync()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }

                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            using HttpListenerResponse response = context.Response;
            try
            {
                JsonNode request = JsonNode.Parse(context.Request.InputStream)!;
                JsonNode? result = Store.Call((string)request["method"]!, request["params"]?.AsObject() ?? new JsonObject());
                JsonObject reply = new() { ["jsonrpc"] = "2.0", ["id"] = request["id"]?.DeepClone(), ["result"] = result };
                response.ContentType = "application/json";
                response.OutputStream.Write(Encoding.UTF8.GetBytes(reply.ToJsonString()));
            }
            catch (KeyNotFoundException)
            {
                response.StatusCode = 404;
            }
            catch (GlossaryStore.ConflictException)
            {
                response.StatusCode = 409;
            }
            catch (Exception)
            {
                response.StatusCode = 400;
            }
        }
    }
}
