namespace Coruja.Model
{
    /// <summary>
    /// A warehouse-location type.
    /// </summary>
    public class EnderecoTipoModel
    {
        public int Id { get; set; }
        public string Descricao { get; set; }
        public bool Ativo { get; set; }
    }
}
