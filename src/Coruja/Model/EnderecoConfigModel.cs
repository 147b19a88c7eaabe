namespace Coruja.Model
{
    /// <summary>
    /// The warehouse-location settings: how many locations, of which type.
    /// </summary>
    public class EnderecoConfigModel
    {
        public int Id { get; set; }
        public int QtdeEnd { get; set; }
        public int TipoId { get; set; }
        public EnderecoTipoModel Tipo { get; set; }
    }
}
