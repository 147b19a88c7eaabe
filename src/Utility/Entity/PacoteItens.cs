namespace Utility.Entity
{
    /// <summary>
    /// A row of the PacoteItens table; PacoteId is a plain column, with no foreign key to Pacote.
    /// </summary>
    public class PacoteItens
    {
        public int Id { get; set; }
        public int PacoteId { get; set; }
        public string Cor { get; set; }
        public string Pedido { get; set; }
        public string Produto { get; set; }
        public int QtdeValidado { get; set; }
        public string Tamanho { get; set; }
        public int Caixa { get; set; }
        public string CorDesc { get; set; }
        public string ProdutoDesc { get; set; }
        public int Qtde { get; set; }
        public int QtdeEmbalagem { get; set; }
        public string TamanhoDesc { get; set; }
        public string CodigoBarra { get; set; }
        public decimal Preco { get; set; }
        public string Endereco { get; set; }
        public string ItemImpressao { get; set; }
    }
}
