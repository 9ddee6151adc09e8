using System.Text;

namespace ObroTia.Resources
{
    // Mensagens em texto no formato HTTP trocadas com a central pela USB.
    public class HTTPMessage
    {
        public string body = "";

        public static string request_format(string path)
        {
            return "GET /" + path + " HTTP/1.1\r\nHost: central\r\n\r\n";
        }

        public static string post_format(string path, string body)
        {
            // Content-Length counts UTF-8 bytes, not characters, so an accented letter such as "ç"
            // adds two.
            return "POST /" + path + " HTTP/1.1\r\nHost: central\r\nContent-Type: application/json\r\nContent-Length: "
                + Encoding.UTF8.GetByteCount(body) + "\r\n\r\n" + body;
        }

        // Separa da resposta o corpo (JSON) que vem depois da linha em branco.
        public void response_format(string raw)
        {
            // With no blank line the body is left empty.
            int fimCabecalho = raw.IndexOf("\r\n\r\n");
            body = fimCabecalho < 0 ? "" : raw.Substring(fimCabecalho + 4);
        }
    }
}
