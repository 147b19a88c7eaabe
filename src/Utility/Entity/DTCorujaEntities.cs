using Microsoft.EntityFrameworkCore;

namespace Utility.Entity
{
    /// <summary>
    /// The collector's local database: the SQLite file DTCoruja.db in the working folder, whose
    /// tables are created on first use.
    /// </summary>
    public class DTCorujaEntities : DbContext
    {
        public DTCorujaEntities()
        {
            Database.EnsureCreated();
        }

        public DbSet<Pacote> Pacote { get; set; }
        public DbSet<PacoteItens> PacoteItens { get; set; }
        public DbSet<EnderecoTipo> EnderecoTipo { get; set; }
        public DbSet<EnderecoConfig> EnderecoConfig { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite("Data Source=DTCoruja.db");
        }
    }
}
