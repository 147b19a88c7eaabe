namespace Utility.Entity
{
    /// <summary>
    /// A row of the EnderecoConfig table; TipoEndereco is a plain column, with no foreign key to EnderecoTipo.
    /// </summary>
    public class EnderecoConfig
    {
        public int Id { get; set; }
        public int QtdeEnderecos { get; set; }
        public int TipoEndereco { get; set; }
    }
}
