/*
 * Carries one scanned item both ways: SalvarItem takes it in, and GetPacoteAbertoItens hands it
 * back with its text fields trimmed and its invoice fields filled from the package.
 */
namespace Coruja.Model
{
    /// <summary>
    /// An item scanned into a package; NF_Saida and ChaveNFE come from the package it belongs to.
    /// </summary>
    public class PacoteItemLocalModel
    {
        public int Id { get; set; }
        public int PacoteId { get; set; }
        public string Cor { get; set; }
        public string Pedido { get; set; }
        public string Produto { get; set; }
        /// <summary>
        /// On a rescan that matches a stored row, this and Endereco replace the stored values,
        /// while Produto keeps its first value.
        /// </summary>
        public int QtdeValidado { get; set; }
        public string Tamanho { get; set; }
        public int Caixa { get; set; }
        public string CorDesc { get; set; }
        public string NF_Saida { get; set; }
        /// <summary>
        /// On read this holds the package's Codigo, so package K4 yields "K4".
        /// </summary>
        public string ChaveNFE { get; set; }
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
