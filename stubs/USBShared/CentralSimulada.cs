// Stand-in for the maker's USB library (USBShared) and the PBX it reaches: a simulated Modulare+ / Conecta+ PBX.
// It keeps one programming document in the programming-file format ({"informacoes", "programacao"}, optionally with a
// top-level "bilhetes" array holding the PBX's call tickets). The environment variable OBROTIA_CENTRAL_SIMULADA names the
// file it starts from: while it is set and the file exists the PBX is connected, otherwise none is.
// It answers the HTTP-style requests of ObroTia.Resources.HTTPMessage: GET informacoes[/...] and programacao[/...] read the
// document; POST merges the JSON body into it (lists item by item on "indice", objects key by key, lists of identities
// {"tipo", "indice"} replaced whole) and writes the document back to its file; GET bilhetes serves the tickets once,
// then empties the list and writes the file back.
// Like a USB device it is plugged and unplugged: creating or removing that file is reported to the program.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace USBShared
{
    public static class CentralSimulada
    {
        public const string VARIAVEL_ARQUIVO = "OBROTIA_CENTRAL_SIMULADA";
        private static readonly object trava = new object();
        private static Timer vigia;

        private static string Arquivo => Environment.GetEnvironmentVariable(VARIAVEL_ARQUIVO);

        public static bool Conectado()
        {
            return !string.IsNullOrEmpty(Arquivo) && File.Exists(Arquivo);
        }

        // Como um dispositivo USB: cerca de uma vez por segundo vê se a central foi conectada ou desconectada e avisa.
        public static void Observa(Action<TipoEvento> notificacao)
        {
            bool conectado = Conectado();
            vigia?.Dispose();
            vigia = new Timer(_ =>
            {
                if (Conectado() == conectado)
                    return;
                conectado = !conectado;
                notificacao(conectado ? TipoEvento.CONECTADO : TipoEvento.DESCONECTADO);
            }, null, 1000, 1000);
        }

        // Recebe a requisição crua ("GET /caminho HTTP/1.1", cabeçalhos, linha em branco, corpo) e devolve a resposta crua.
        public static string Envia(string requisicao)
        {
            lock (trava)
            {
                if (!Conectado())
                    return Resposta("503 Service Unavailable", "");
                int fimCabecalho = requisicao.IndexOf("\r\n\r\n");
                string corpo = fimCabecalho < 0 ? "" : requisicao.Substring(fimCabecalho + 4);
                string[] linha = requisicao.Split(new[] { "\r\n" }, StringSplitOptions.None)[0].Split(' ');
                if (linha.Length < 2)
                    return Resposta("400 Bad Request", "");
                string[] partes = linha[1].Trim('/').Split('/');
                JObject documento = JObject.Parse(File.ReadAllText(Arquivo));

                if (linha[0] == "GET" && linha[1].Trim('/') == "bilhetes")
                {
                    JArray bilhetes = documento["bilhetes"] as JArray ?? new JArray();
                    if (bilhetes.Count > 0)
                    {
                        documento["bilhetes"] = new JArray();
                        Salva(documento);
                    }
                    return Resposta("200 OK", bilhetes.ToString());
                }

                JToken alvo = partes[0] == "informacoes" || partes[0] == "programacao" ? documento : null;
                foreach (string parte in partes)
                    alvo = Filho(alvo, parte);
                if (alvo == null)
                    return Resposta("404 Not Found", "");
                if (linha[0] == "POST")
                {
                    JToken novo;
                    try { novo = JToken.Parse(corpo); }
                    catch (JsonReaderException) { return Resposta("400 Bad Request", ""); }
                    if (alvo is JArray && novo is JObject)
                        novo = new JArray(novo);
                    if (!Mesclavel(alvo, novo))
                        return Resposta("400 Bad Request", "");
                    Mescla(alvo, novo);
                    Salva(documento);
                }
                return Resposta("200 OK", alvo.ToString());
            }
        }

        private static JToken Filho(JToken pai, string parte)
        {
            if (pai is JObject objeto)
                return objeto[parte];
            if (pai is JArray lista)
                return Item(lista, parte) ?? (int.TryParse(parte, out int i) && i >= 0 && i < lista.Count ? lista[i] : null);
            return null;
        }

        private static JToken Item(JArray lista, string indice)
        {
            return lista.Children<JObject>().FirstOrDefault(item => item["indice"] is JValue valor && (string)valor == indice);
        }

        // Objetos mesclam chave a chave; listas, item a item pelo "indice" (os demais valores são substituídos).
        // Uma lista de identidades ({"tipo", "indice"}, em que "indice" é o número do ramal, não a posição) é trocada inteira.
        private static bool Mesclavel(JToken alvo, JToken novo)
        {
            return alvo is JObject && novo is JObject
                || alvo is JArray && novo is JArray && novo.All(item => item is JObject && item["indice"] is JValue)
                    && !novo.Concat(alvo).Any(Identidade);
        }

        private static bool Identidade(JToken item)
        {
            return item is JObject objeto && objeto.Count == 2 && objeto["tipo"] != null && objeto["indice"] != null;
        }

        private static void Mescla(JToken alvo, JToken novo)
        {
            if (alvo is JObject objeto)
            {
                foreach (JProperty campo in ((JObject)novo).Properties())
                {
                    if (objeto[campo.Name] != null && Mesclavel(objeto[campo.Name], campo.Value))
                        Mescla(objeto[campo.Name], campo.Value);
                    else
                        objeto[campo.Name] = campo.Value;
                }
                return;
            }
            foreach (JObject item in novo)
            {
                JToken atual = Item((JArray)alvo, (string)item["indice"]);
                if (atual != null)
                    Mescla(atual, item);
                else
                    ((JArray)alvo).Add(item);
            }
        }

        private static string Resposta(string status, string corpo)
        {
            return "HTTP/1.1 " + status + "\r\nContent-Type: application/json\r\nContent-Length: "
                + Encoding.UTF8.GetByteCount(corpo) + "\r\n\r\n" + corpo;
        }

        private static void Salva(JObject documento)
        {
            File.WriteAllText(Arquivo, documento.ToString(Formatting.Indented));
        }
    }
}
