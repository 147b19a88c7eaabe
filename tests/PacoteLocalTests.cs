/*
 * Checks PacoteLocal against the real SQLite file, one behaviour per test. Each test builds its
 * data through PacoteLocal or a direct DTCorujaEntities context, then asserts on the
 * MessageResponse returned or on the rows read back. The behaviours covered are creating and
 * finding packages, saving and listing items, deleting a package, and the location type and config
 * calls. The last test also checks a context shared by two instances and what happens after it is
 * closed.
 */
using System.Linq;
using Coletor.LocalData;
using Coruja.Model;
using Utility.Entity;
using Xunit;

namespace Coletor.LocalData.Tests
{
    /// <summary>
    /// All tests share the file DTCoruja.db, so they stay in this one class, which xunit runs one
    /// test at a time; each starts from an empty database.
    /// </summary>
    public class PacoteLocalTests
    {
        /// <summary>
        /// xunit builds a new class instance per test, so each test gets its own PacoteLocal,
        /// created after the reset below.
        /// </summary>
        private PacoteLocal m_Local;

        public PacoteLocalTests()
        {
            using (DTCorujaEntities context = new DTCorujaEntities())
            {
                // Removes every row left by the previous test. Any later DTCorujaEntities
                // constructor re-creates the tables through EnsureCreated.
                context.Database.EnsureDeleted();
            }
            m_Local = new PacoteLocal();
        }

        /// <summary>
        /// This reads .Result.Id directly, so it throws if creation is refused; callers must pass a
        /// new invoice and a non-null code.
        /// </summary>
        private int Criar(string nfSaida, string codigo)
        {
            return m_Local.CriarPacote(new PacoteLocalModel() { NFSaida = nfSaida, Codigo = codigo }).Result.Id;
        }

        /// <summary>
        /// The barcode, order and product are fixed, so two calls with the same package and box
        /// describe the same item and act as a rescan.
        /// </summary>
        private PacoteItemLocalModel Item(int pacoteId, int caixa, string endereco, int qtdeValidado)
        {
            return new PacoteItemLocalModel() { PacoteId = pacoteId, CodigoBarra = "789", Pedido = "P1", Caixa = caixa, Produto = "Camisa", Endereco = endereco, QtdeValidado = qtdeValidado };
        }

        [Fact]
        public void CriarPacote_StoresTrimmedAndRefusesRepeatedInvoiceOrNullFields()
        {
            var criado = m_Local.CriarPacote(new PacoteLocalModel() { NFSaida = " 100 ", Codigo = " C1 ", Cliente = "Loja" });

            Assert.Empty(criado.Exceptions);
            Assert.True(criado.Result.Id > 0);
            var lido = m_Local.GetPacote(new PacoteLocalModel() { Codigo = "C1" }).Result;
            Assert.Equal(criado.Result.Id, lido.Id);
            Assert.Equal("100", lido.NFSaida);
            Assert.Equal("Loja", lido.Cliente);

            // "100" equals the stored, trimmed invoice, so creation is refused even though the
            // code differs.
            var repetido = m_Local.CriarPacote(new PacoteLocalModel() { NFSaida = "100", Codigo = "C2" });
            Assert.Null(repetido.Result);
            Assert.Equal("A nota fiscal já existe e não pode ser recriado", repetido.Exceptions.Single().Message);

            // The invoice is new but Codigo is null, which is refused with exactly one exception.
            // The message is not checked here.
            var semCodigo = m_Local.CriarPacote(new PacoteLocalModel() { NFSaida = "101" });
            Assert.Null(semCodigo.Result);
            Assert.Single(semCodigo.Exceptions);
        }

        [Fact]
        public void GetPacote_MatchesInvoiceOrCode_NullWhenNoneMatches()
        {
            int id = Criar("200", "K2");

            // The value passed as Codigo is matched against both the invoice and the code, so
            // "200" finds the package by its invoice.
            Assert.Equal(id, m_Local.GetPacote(new PacoteLocalModel() { Codigo = "200" }).Result.Id);
            Assert.Equal(id, m_Local.GetPacote(new PacoteLocalModel() { Codigo = "K2" }).Result.Id);
            var nenhum = m_Local.GetPacote(new PacoteLocalModel() { Codigo = "X" });
            Assert.Null(nenhum.Result);
            Assert.Empty(nenhum.Exceptions);
        }

        [Fact]
        public void SalvarItem_RescanOfSameKeyUpdatesRow_OtherBoxAddsRow()
        {
            int pacote = Criar("300", "K3");
            int id = m_Local.SalvarItem(Item(pacote, 1, "A-01", 1)).Result.Id;

            PacoteItemLocalModel rescan = Item(pacote, 1, "B-07", 3);
            rescan.Produto = "Outro";
            // The same package and box (1) make this an update of the first row, so the id is
            // unchanged.
            Assert.Equal(id, m_Local.SalvarItem(rescan).Result.Id);
            var item = m_Local.GetPacoteAbertoItens(new PacoteItemLocalModel() { PacoteId = pacote }).Result.Single();
            Assert.Equal("B-07", item.Endereco);
            Assert.Equal(3, item.QtdeValidado);
            // The update takes the new location and validated count but keeps the product first
            // saved.
            Assert.Equal("Camisa", item.Produto);

            // Box 2 differs, so this inserts a second row and the package now lists two items.
            Assert.NotEqual(id, m_Local.SalvarItem(Item(pacote, 2, "A-01", 1)).Result.Id);
            Assert.Equal(2, m_Local.GetPacoteAbertoItens(new PacoteItemLocalModel() { PacoteId = pacote }).Result.Count);
        }

        [Fact]
        public void GetPacoteAbertoItens_TrimsAndTakesInvoiceFromPackage_LeavesOthersOut()
        {
            int pacote = Criar("400", "K4");
            int outro = Criar("401", "K5");
            m_Local.SalvarItem(new PacoteItemLocalModel() { PacoteId = pacote, CodigoBarra = "1", Pedido = " P9 ", Produto = "Calça  ", Cor = "AZ ", Preco = 12.5m });
            m_Local.SalvarItem(Item(outro, 1, "A-01", 1));
            // Package 999 has no Pacote row, yet the item is still stored. It must not appear in
            // the listing for the other package.
            m_Local.SalvarItem(Item(999, 1, "A-01", 1));

            var item = m_Local.GetPacoteAbertoItens(new PacoteItemLocalModel() { PacoteId = pacote }).Result.Single();
            Assert.Equal("P9", item.Pedido);
            Assert.Equal("Calça", item.Produto);
            Assert.Equal("AZ", item.Cor);
            Assert.Equal(12.5m, item.Preco);
            // NF_Saida and ChaveNFE come from the package (invoice "400", code "K4"), not from the
            // saved item, which had neither.
            Assert.Equal("400", item.NF_Saida);
            Assert.Equal("K4", item.ChaveNFE);
            Assert.Empty(m_Local.GetPacoteAbertoItens(new PacoteItemLocalModel() { PacoteId = 999 }).Result);
        }

        [Fact]
        public void ApagarPacoteAberto_DeletesPackageAndItsItemsOnly()
        {
            int pacote = Criar("500", "K6");
            int outro = Criar("501", "K7");
            m_Local.SalvarItem(Item(pacote, 1, "A-01", 1));
            m_Local.SalvarItem(Item(pacote, 2, "A-01", 1));
            m_Local.SalvarItem(Item(outro, 1, "A-01", 1));

            // The package is passed by Id only, so deletion keys on the Id rather than on the
            // invoice or code.
            Assert.True(m_Local.ApagarPacoteAberto(new PacoteLocalModel() { Id = pacote }).Result);
            Assert.Null(m_Local.GetPacote(new PacoteLocalModel() { Codigo = "500" }).Result);
            using (DTCorujaEntities context = new DTCorujaEntities())
            {
                // Only the other package's item survives, which proves the delete did not remove
                // items by anything broader than PacoteId.
                Assert.Equal(outro, context.PacoteItens.Single().PacoteId);
            }
        }

        [Fact]
        public void GetEnderecosTipo_ListsOnlyActiveTypes()
        {
            using (DTCorujaEntities context = new DTCorujaEntities())
            {
                context.EnderecoTipo.Add(new EnderecoTipo() { Descricao = "Prateleira", Ativo = true });
                context.EnderecoTipo.Add(new EnderecoTipo() { Descricao = "Antigo", Ativo = false });
                context.SaveChanges();
            }

            Assert.Equal("Prateleira", m_Local.GetEnderecosTipo().Result.Single().Descricao);
        }

        [Fact]
        public void SalvarEnderecoConfig_InsertsThenUpdatesRowWithGivenId()
        {
            // The given Id 77 is not kept on insert, and the store assigns its own.
            int id = m_Local.SalvarEnderecoConfig(new EnderecoConfigModel() { Id = 77, QtdeEnd = 10, TipoId = 1 }).Result.Id;
            Assert.NotEqual(77, id);

            // Passing back the returned id updates that row in place, and a single row remains
            // with the new values.
            Assert.Equal(id, m_Local.SalvarEnderecoConfig(new EnderecoConfigModel() { Id = id, QtdeEnd = 20, TipoId = 2 }).Result.Id);
            using (DTCorujaEntities context = new DTCorujaEntities())
            {
                EnderecoConfig config = context.EnderecoConfig.Single();
                Assert.Equal(20, config.QtdeEnderecos);
                Assert.Equal(2, config.TipoEndereco);
            }
        }

        [Fact]
        public void GetEnderecoConfig_JoinsType_NullWithoutConfigOrMatchingType()
        {
            // With no config row the result is null rather than an error.
            Assert.Null(m_Local.GetEnderecoConfig().Result);
            m_Local.SalvarEnderecoConfig(new EnderecoConfigModel() { QtdeEnd = 40, TipoId = 5 });
            // The config points at type 5, which does not exist yet, and a config without a
            // matching type still reads as null.
            Assert.Null(m_Local.GetEnderecoConfig().Result);

            using (DTCorujaEntities context = new DTCorujaEntities())
            {
                // The explicit Id 5 makes this type match the TipoId saved above, so the next read
                // succeeds.
                context.EnderecoTipo.Add(new EnderecoTipo() { Id = 5, Descricao = "Gaveta", Ativo = true });
                context.SaveChanges();
            }
            var config = m_Local.GetEnderecoConfig().Result;
            Assert.Equal(40, config.QtdeEnd);
            Assert.Equal(5, config.TipoId);
            Assert.Equal("Gaveta", config.Tipo.Descricao);
        }

        [Fact]
        public void SharedContext_IsSeenByBothInstances_AndCloseAllDisposesIt()
        {
            // One context is handed to both instances, so writes by one are visible to the other
            // without a new connection.
            DTCorujaEntities context = new DTCorujaEntities();
            PacoteLocal primeiro = new PacoteLocal(context);
            PacoteLocal segundo = new PacoteLocal(context);

            primeiro.CriarPacote(new PacoteLocalModel() { NFSaida = "600", Codigo = "K8" });
            Assert.NotNull(segundo.GetPacote(new PacoteLocalModel() { Codigo = "K8" }).Result);

            // CloseAll on one instance disposes the shared context. The other instance's next call
            // then fails, reported as one exception with a null Result rather than thrown.
            primeiro.CloseAll();
            var depois = segundo.GetPacote(new PacoteLocalModel() { Codigo = "K8" });
            Assert.Null(depois.Result);
            Assert.Single(depois.Exceptions);
        }
    }
}
