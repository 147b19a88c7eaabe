namespace Coruja.Model
{
    /// <summary>
    /// A package as the collector shows it: an outgoing invoice or code, its box, customer and price table.
    /// </summary>
    public class PacoteLocalModel
    {
        public int Id { get; set; }
        public string NFSaida { get; set; }
        public string Codigo { get; set; }
        public int Caixa { get; set; }
        public string Usuario { get; set; }
        public string Cliente { get; set; }
        public string Filial { get; set; }
        public string Moeda { get; set; }
        public string TabelaPreco { get; set; }
        public string TabelaPrecoDesc { get; set; }
        public string Transportadora { get; set; }
    }
}
