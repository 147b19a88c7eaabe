namespace Utility.Entity
{
    /// <summary>
    /// A row of the Pacote table; Id is assigned by the store on insert.
    /// </summary>
    public class Pacote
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
