#==============================================================================
# stubs/rgss.rb: a plain stand-in for RGSS, the script host of RMXP, which these
# machines lack. It holds only what the project's Ruby (the cache script and the
# shop script) calls, so that they run on a plain ruby: load_data, the RPG data
# classes with the fields that are read, a party and a system, Color, and
# windows, sprites, Graphics and Input that draw nothing, play nothing and read
# no keys. Load it before the script under test: ruby -r ./stubs/rgss.rb ...
#==============================================================================

# Reads a game data file (Data/*.rxdata); RGSS stores them with Marshal.
def load_data(filename)
  File.open(filename, 'rb') { |file| Marshal.load(file) }
end

module RPG
  class AudioFile
    attr_accessor :name, :volume, :pitch
    def initialize(name = '', volume = 100, pitch = 100)
      @name, @volume, @pitch = name, volume, pitch
    end
  end

  class Item
    attr_accessor :id, :name, :description
    def initialize
      @id, @name, @description = 0, '', ''
    end
  end

  class Weapon < Item
    attr_accessor :atk, :pdef, :mdef, :str_plus, :dex_plus, :agi_plus, :int_plus
    attr_accessor :element_set, :plus_state_set, :minus_state_set
    def initialize
      super
      @atk = @pdef = @mdef = @str_plus = @dex_plus = @agi_plus = @int_plus = 0
      @element_set, @plus_state_set, @minus_state_set = [], [], []
    end
  end

  class Armor < Item
    attr_accessor :pdef, :mdef, :eva, :str_plus, :dex_plus, :agi_plus, :int_plus
    attr_accessor :guard_element_set, :guard_state_set
    def initialize
      super
      @pdef = @mdef = @eva = @str_plus = @dex_plus = @agi_plus = @int_plus = 0
      @guard_element_set, @guard_state_set = [], []
    end
  end

  class State
    attr_accessor :id, :name
    def initialize
      @id, @name = 0, ''
    end
  end

  class System
    class Words
      attr_accessor :gold
      def initialize
        @gold = ''
      end
    end
    attr_accessor :elements, :words, :decision_se, :cancel_se, :buzzer_se
    def initialize
      @elements, @words = [''], Words.new
      @decision_se, @cancel_se, @buzzer_se = AudioFile.new, AudioFile.new, AudioFile.new
    end
  end
end

class Color
  attr_accessor :red, :green, :blue, :alpha
  def initialize(red, green, blue, alpha = 255)
    @red, @green, @blue, @alpha = red, green, blue, alpha
  end
end

class Font
  attr_accessor :color
  def initialize
    @color = Color.new(255, 255, 255)
  end
end

# A picture that keeps its size and font and draws nothing.
class Bitmap
  attr_reader :width, :height, :font
  def initialize(width, height)
    @width, @height, @font = width, height, Font.new
  end
  def draw_text(x, y, width, height, text, align = 0)
  end
  def clear
  end
  def dispose
  end
end

class Window_Base
  attr_accessor :x, :y, :width, :height, :contents, :active, :visible, :back_opacity
  def initialize(x, y, width, height)
    @x, @y, @width, @height = x, y, width, height
    @active, @visible, @back_opacity = true, true, 255
  end
  def normal_color
    return Color.new(255, 255, 255)
  end
  def disabled_color
    return Color.new(255, 255, 255, 128)
  end
  def update
  end
  def dispose
    @contents.dispose if @contents != nil
  end
end

class Window_Selectable < Window_Base
  attr_accessor :index
  def initialize(x, y, width, height)
    super
    @item_max, @index = 1, -1
  end
end

class Window_Command < Window_Selectable
  def initialize(width, commands)
    super(0, 0, width, commands.size * 32 + 32)
    @commands, @item_max, @index, @disabled = commands, commands.size, 0, []
  end
  def disable_item(index)
    @disabled.push(index)
  end
end

class Window_Help < Window_Base
  def initialize
    super(0, 0, 640, 64)
  end
  def set_text(text, align = 0)
    @text = text
  end
end

class Window_Gold < Window_Base
  def initialize
    super(0, 0, 160, 64)
  end
  def refresh
  end
end

class Spriteset_Map
  def dispose
  end
end

class Scene_Map
end

module Graphics
  def self.update
  end
  def self.transition
  end
  def self.freeze
  end
end

# No keyboard here: no key is ever pressed.
module Input
  B, C = 12, 13
  def self.update
  end
  def self.trigger?(key)
    return false
  end
end

# No sound device here: sound effects are not played.
class Game_System
  def se_play(se)
  end
end

# What the party holds: gold, and items, weapons and armors by id (0 to 99 each).
class Game_Party
  attr_reader :gold
  def initialize
    @gold, @items, @weapons, @armors = 0, {}, {}, {}
  end
  def gain_gold(n)
    @gold = [[@gold + n, 0].max, 9999999].min
  end
  def lose_gold(n)
    gain_gold(-n)
  end
  def item_number(id)
    return @items[id] || 0
  end
  def weapon_number(id)
    return @weapons[id] || 0
  end
  def armor_number(id)
    return @armors[id] || 0
  end
  def gain_item(id, n)
    @items[id] = [[item_number(id) + n, 0].max, 99].min
  end
  def gain_weapon(id, n)
    @weapons[id] = [[weapon_number(id) + n, 0].max, 99].min
  end
  def gain_armor(id, n)
    @armors[id] = [[armor_number(id) + n, 0].max, 99].min
  end
  def lose_item(id, n)
    gain_item(id, -n)
  end
  def lose_weapon(id, n)
    gain_weapon(id, -n)
  end
  def lose_armor(id, n)
    gain_armor(id, -n)
  end
end
