namespace Utility.Entity
{
    /// <summary>
    /// A row of the EnderecoTipo table.
    /// </summary>
    public class EnderecoTipo
    {
        public int Id { get; set; }
        public string Descricao { get; set; }
        public bool Ativo { get; set; }
    }
}
